using UnityEngine;

public class LazySection : MonoBehaviour {

    public StackPageNavigationManager stackManager;
    public RectTransform rect;

    // Lifecycle hooks called by the stack; they do nothing unless a page overrides them.
    public virtual void InitializeSection(params GameObject[] initializationData) { }
    public virtual void DisposeSection() { }
    public virtual bool CanPerformBack() { return true; }
    public virtual void OnWillDisappear(LazySection next) { }
    public virtual void OnIsShown() { }
    public virtual void OnBack() { }
    public virtual void OnRestore(LazySection actualSection = null) { }

}
