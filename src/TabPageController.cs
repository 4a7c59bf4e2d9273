/*
 * Tabbed screen that keeps a page stack in step with a tab bar. Tab content, count and contexts
 * come from the data source. Selecting a tab either jumps back to a page already pushed or pushes
 * new content, then waits for the tab bar animation. When no tab remains, the data source is told
 * about the next screen and that screen is pushed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TabPageController : BasicUIScreen
{
	public StackPageNavigationManager tabStack;
	public TabPageControllerGraphic graphic;

	public ITabContentDataSource dataSource;

	/// <summary>
	/// selectedTabIndex is the tab on screen, and maxPushedIndex is the highest tab whose content
	/// has been pushed onto the stack. updatingTab blocks new selections while a switch is in
	/// progress.
	/// </summary>
	int selectedTabIndex;
	int maxPushedIndex;
	bool updatingTab;
	public override void InitializeSection (params GameObject[] initializationData)
	{
		AudioManager.PlayMainMusic("music_amb_sea");
		Debug.Log("TabPageController InitializeSection");
		selectedTabIndex = 0;
		maxPushedIndex = 0;
		graphic.InitializeGraphic (dataSource.GetTabCount (), dataSource.GetInitializationContext(selectedTabIndex));
		tabStack.SetRootPage (dataSource.GetTabContent (tabStack, selectedTabIndex));
		tabStack.DEV_PrintStack ();
	}

	IEnumerator updateTabProcess (int tabIndex)
	{
		Debug.Log ("SELECTED " + tabIndex);
		tabStack.DEV_PrintStack ();
		// Ignored when the tab bar cannot update, the stack is animating, the tab is already
		// selected, or the index is outside 0 to count-1.
		if (graphic.CanUpdateTab && !tabStack.IsAnimating && selectedTabIndex!=tabIndex && tabIndex >= 0 && tabIndex < dataSource.GetTabCount ()) {
			updatingTab = true;
			selectedTabIndex = tabIndex;
			// Example: moving from tab 0 to tab 1 pushes tab 1's content and sets maxPushedIndex
			// to 1. Selecting tab 0 afterwards jumps back instead of pushing again.
			if (tabIndex <= maxPushedIndex) {
				tabStack.JumpToPage (tabIndex);
			} else {
				maxPushedIndex = tabIndex;
				tabStack.PushPage (dataSource.GetTabContent (tabStack, tabIndex));
			}
			yield return StartCoroutine (graphic.UpdateSelectedTab (tabIndex, dataSource.GetTabContext(tabIndex)));
			updatingTab = false;
		}
	}

	public void SelectTab (int tabIndex)
	{
		if (!updatingTab) {
			StartCoroutine (updateTabProcess (tabIndex));
		}
	}
	/// <summary>
	/// Goes to the tab after the furthest pushed one, not the tab after the selected one.
	/// </summary>
	public void SelectNextTab ()
	{
		SelectTab (maxPushedIndex + 1);
	}
	public void SelectNextTabOrPushNext ()
	{
		// With three tabs and maxPushedIndex 2, the value 3 is not below the count. So the
		// objectives tab plays its exit, the tab bar hides and the next screen is pushed.
		if (maxPushedIndex + 1 < dataSource.GetTabCount ()) {
			SelectTab (maxPushedIndex + 1);
		} else {
			this.stackManager.GetComponentInChildren<MissionTab_Objectives> ().TriggerOut ();
			graphic.Hide ();
			PushNextScreen ();
		}
	}

	protected override void WillPushNextScreenInstance(LazySection nextScreenInstance)
	{
		dataSource.WillPushNext (nextScreenInstance);
	}
}
