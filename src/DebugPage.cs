/*
 * A stack page that shows the page stack's current size in a label when initialized, always allows
 * back navigation, and leaves its other lifecycle hooks empty.
 */
using TMPro;

public class DebugPage : BasicUIScreen
{
	public TextMeshProUGUI pageIndexLabel;
	
	public override void InitializeSection(params UnityEngine.GameObject[] initializationData)
	{
		pageIndexLabel.text = this.stackManager.StackSize.ToString();
	}
	public override void DisposeSection()
	{
	}
	public override bool CanPerformBack()
	{
		return true;
	}
	public override void OnWillDisappear(LazySection next)
	{
	}
	public override void OnIsShown()
	{
	}
	public override void OnBack()
	{	
	}
	public override void OnRestore (LazySection actualSection = null)
	{	
	}
}
