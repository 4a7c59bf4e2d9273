/*
 * Base screen on a section stack. It pushes the configured next screen, pops back one screen or to
 * the root, and leaves the section lifecycle hooks empty.
 */
using UnityEngine;

public class BasicUIScreen : LazySection {

    public LazySection nextScreen;

    public virtual void PushNextScreen() {
        var nextScreenInstance = stackManager.InstantiateSection(nextScreen);
        WillPushNextScreenInstance(nextScreenInstance);
        stackManager.PushPage(nextScreenInstance);
    }

    /// <summary>
    /// Called between instantiation and push; overrides that skip the base call skip
    /// InitializeSection on the next screen.
    /// </summary>
    protected virtual void WillPushNextScreenInstance(LazySection nextScreenInstance) {
        nextScreenInstance.InitializeSection();
    }
        
    public void PopPreviousScreen() {
        stackManager.PopPage();
    }

    public void PopToRootScreen(){
        // Pops as many pages as the stack holds.
        stackManager.PopPageRange(stackManager.StackSize);
    }

    public override void InitializeSection(params GameObject[] initializationData){}
    public override void DisposeSection(){}
    public override bool CanPerformBack() { return true; }
    public override void OnWillDisappear(LazySection next) { }
    public override void OnIsShown(){ }
    public override void OnBack() { }
    public override void OnRestore(LazySection actualSection = null) { }

}
