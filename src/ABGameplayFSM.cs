/*
 * Runs the gameplay scene's screen sequence as a small state machine. Awake loads the session's
 * mission data, connects the tab page to its data source and places the mission background behind
 * the UI; Start then enters the TabPage state. GetNextScreenRef reads the result of the screen in
 * currentScreenInstance, moves currentScreenId to the next state and returns the serialized screen
 * to show next. NextScreenPushed stores the pushed screen as currentScreenInstance and passes it
 * the shared state it needs, so each transition depends on the previous push. positiveFlow and
 * missionScore carry results from earlier screens into the end-of-mission screen.
 */
using UnityEngine;
#region Types1
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
#endregion


public class ABGameplayFSM : MonoBehaviour 
{
	/// <summary>
	/// Adjusted in Awake only when the screen is wide enough.
	/// </summary>
	public Camera mainCamera;
	public CanvasScaler canvasScaler;
	//data
	MissionData mData;
	
	[System.Serializable]
	public class UI
	{
		//----------GRAPHICS
		public StackPageNavigationManager mainStack;
	
		//----screen1
		public TabPageController tabController;
		public MissionTabContentDataSource tabContents;
	
		public RectTransform dedicatedBackgroundRoot;
		//--------
	}
	
	[System.Serializable]
	public class GameplayFlow
	{
		//structure
		public TabPageController tabScreenRef;
		public ABTimerScreen timerScreenRef;
		public ABMissionScreen chapterEndRef;
		public ABMissionScreen missionEndRef;
		public ABMissionScreen userInputRef;
	}

	[System.Serializable]
	public class CustomFlow
	{
		//LEAF structure
		public ABMissionScreen theKingOfPiratesChapterEnd;
	}
	
	public UI gameplayUI;
	
	//fsm
	public GameplayFlow flow;
	public CustomFlow customFlow;
	
	/// <summary>
	/// Advanced by GetNextScreenRef before the chosen screen is pushed, so it already names the
	/// incoming screen while currentScreenInstance still holds the outgoing one.
	/// </summary>
	ABScreenId currentScreenId;
	LazySection currentScreenInstance;
	
	CustomBackground customBackground;
	
	/// <summary>
	/// Filled in by GetNextScreenRef from the screen being left, and read when an
	/// ABEndMissionScreen is pushed.
	/// </summary>
	bool positiveFlow;
	int missionScore;
	
	void Awake()
	{
		// At an aspect of 1.83 or more, for example 2160x1080 giving 2.0, the viewport becomes a
		// centred band starting at x 0.0894909 with width 0.821018, so the two side margins plus
		// the band add up to 1. A matchWidthOrHeight of 1 makes the canvas scale by height.
		var isContainingExclusivePortion = CiurmAppInitialLoading.Aspect >= 1.83f;
		if(isContainingExclusivePortion)
		{
			mainCamera.rect = new Rect(0.0894909f, 0, 0.821018f, 1);
			canvasScaler.matchWidthOrHeight = 1;
		}
		mData = DataLayer.Session.GetCurrentMissionData();
		
		gameplayUI.tabContents.Reload(this, mData);
		gameplayUI.tabController.dataSource = gameplayUI.tabContents;
		
		var background = DataLayer.GraphicResources.InstantiateMissionBackground(mData.missionIndex);
		background.SetParent(gameplayUI.dedicatedBackgroundRoot);
		// Sibling index 0 makes the background draw before, and therefore behind, the other
		// children of the root.
		background.SetSiblingIndex(0);
		background.localScale = Vector3.one;
		background.localPosition = Vector3.zero;

		customBackground = background.GetComponent<CustomBackground>();
		// The background is given the freeze objects that belong to the main stack's shared
		// graphic.
		customBackground.freezeAnimation = gameplayUI.mainStack.SharedGraphic.freezeGameObject;
		customBackground.freezePauseAnimation = gameplayUI.mainStack.SharedGraphic.freezePauseGameObject;
		
		currentScreenId = ABScreenId.None;
		currentScreenInstance = null;
	}
	
	IEnumerator Start()
	{
		customBackground.ActivateFreezeAnimation();
		//start fsm
		currentScreenId = ABScreenId.TabPage;
		currentScreenInstance = gameplayUI.tabController;
		gameplayUI.tabController.InitializeSection();
		// Entering the TabPage state here leaves GetNextScreenRef with no branch for it, so
		// TabPage is left only through the correction in NextScreenPushed.
		yield return null;
	}

	public void NextScreenPushed(LazySection next)
	{
		// GetNextScreenRef returns null while the state is TabPage, so a pushed timer screen is
		// what moves the state on to TimerScreen.
		if (currentScreenId == ABScreenId.TabPage && next is ABTimerScreen)
		{
			//data flow fixup
			currentScreenId = ABScreenId.TimerScreen;
			Debug.Log("FIXED currentScreenId");
		}
		
		if (currentScreenId == ABScreenId.TimerScreen)
		{
			Debug.Log("currentScreenId " + ABScreenId.TabPage + " -> SETTING " + ABScreenId.TimerScreen);
			ABTimerScreen timerScreen = next as ABTimerScreen;
			// The timer screen receives the mission background set up in Awake.
			timerScreen.missionCustomBackground = customBackground;
		}
		
		// The end screen receives the result and score recorded by the GetNextScreenRef call that
		// chose it.
		if (next is ABEndMissionScreen)
		{
			(next as ABEndMissionScreen).SetMissionResults(positiveFlow, missionScore);
		}
		
		else if (next is TabPageController)
		{
			// A tab page pushed for the next chapter gets its own data source component, reloaded
			// with the mission data, and the main stack's shared graphic. The session's chapter
			// has already been advanced by GetNextScreenRef at this point.
			Debug.Log("TabPageController DataSource RELOAD ");
			TabPageController tabs = next as TabPageController;
			
			gameplayUI.tabContents = next.GetComponent<MissionTabContentDataSource>();
			gameplayUI.tabContents.Reload(this, mData);
			tabs.dataSource = gameplayUI.tabContents;

			next.GetComponent<StackPageNavigationManager>().SharedGraphic = gameplayUI.mainStack.SharedGraphic;
			
			customBackground.ActivateFreezeAnimation();
		}
		
		// Set last, so the next GetNextScreenRef call reads the screen that was just pushed.
		currentScreenInstance = next;
		Debug.Log("NextScreenPushed currentScreen is now " + currentScreenId + " [ type : " + next.GetType() + " ]");
	}

	/// <summary>
	/// Returns null for any state without a branch here: None, TabPage and MissionEndPage.
	/// </summary>
	public LazySection GetNextScreenRef()
	{
		Debug.Log("[GetNextScreenRef] currentScreen " + currentScreenId);
		if (currentScreenId == ABScreenId.TimerScreen)
		{
			ABTimerScreen timerScreen = (currentScreenInstance as ABTimerScreen);
				
			// Only the result is recorded on this path; missionScore keeps its earlier value.
			positiveFlow = timerScreen.PositiveResult;
			
			if (timerScreen.PositiveResult)
			{
				currentScreenId = ABScreenId.ChapterEnd;
				return (flow.chapterEndRef);
			}
			else 
			{
				currentScreenId = ABScreenId.MissionEndPage;
				return (flow.missionEndRef);
			}			
		}
		else if (currentScreenId == ABScreenId.ChapterEnd)
		{
			ABChapterEndScreen chapterEnd = (currentScreenInstance as ABChapterEndScreen);
			
			positiveFlow = chapterEnd.PositiveResult;
			
			if (chapterEnd.PositiveResult)
			{
				//HACK : this mission has its own chapter end
				if (DataLayer.Session.CurrentMissionId == (int) Missions.TheKingOfPirates)
				{
					return (getTheKingOfPiratesCustomChapterEnd());
				}
				else
				{
					// With three chapters at the current difficulty and CurrentChapter 1,
					// nextChapter 2 is below 3, so the session moves to chapter 2 and the tab page
					// comes back; from chapter 2, nextChapter 3 is not below 3, so the user input
					// screen follows.
					int nextChapter = DataLayer.Session.CurrentChapter;
					++nextChapter;
					
					if (nextChapter < mData.chapters[DataLayer.Instance.Difficulty].list.Length)
					{	
						DataLayer.Session.CurrentChapter = nextChapter;
						currentScreenId = ABScreenId.TabPage;
						return (flow.tabScreenRef);
					}
					else
					{
						currentScreenId = ABScreenId.UserData;
						return (flow.userInputRef);
					}
				}
			}
			else 
			{
				currentScreenId = ABScreenId.MissionEndPage;
				return (flow.missionEndRef);
			}
		}
		else if (currentScreenId == ABScreenId.CustomChapterEndTheKingOfPirates)
		{
			// The custom screen's result is read only after the last chapter; earlier chapters go
			// straight back to the tab page.
			var customChapterEndScreen = (currentScreenInstance as CustomTheKingOfPiratesEndChapter);
			
			int nextChapter = DataLayer.Session.CurrentChapter;
			++nextChapter;
	
			if (nextChapter < mData.chapters[DataLayer.Instance.Difficulty].list.Length)
			{	
				DataLayer.Session.CurrentChapter = nextChapter;
				currentScreenId = ABScreenId.TabPage;
				return (flow.tabScreenRef);
			}
			else 
			{
				positiveFlow = customChapterEndScreen.PositiveResult;
				missionScore = customChapterEndScreen.TotalScore;		

				// Before the mission end, the shared graphic is switched to its MissionEnd
				// animator state and the background's freeze animation is turned off.
				gameplayUI.mainStack.SharedGraphic.SetAnimatorStateToScreen(ABGameplaySharedGraphic.AnimatorScreen.MissionEnd);
				customBackground.DeactivateFreezeAnimation();
			
				currentScreenId = ABScreenId.MissionEndPage;
				return (flow.missionEndRef);
			}			
		}
		else if (currentScreenId == ABScreenId.UserData)
		{
			// The user input screen supplies both the final result and the score.
			ABUserInputScreen userData = (currentScreenInstance as ABUserInputScreen);
				
			positiveFlow = userData.PositiveResult;
			missionScore = userData.ResultScore;		
			
			currentScreenId = ABScreenId.MissionEndPage;
			return (flow.missionEndRef);
		}
		
		return null;
	}

	//-----------CUSTOM MISSION FLOW INTEGRATION - BREAK RULES HERE -----------
	
	LazySection getTheKingOfPiratesCustomChapterEnd()
	{
		// Setting this state sends the next GetNextScreenRef call into the custom chapter-end
		// branch.
		currentScreenId = ABScreenId.CustomChapterEndTheKingOfPirates;
		return (customFlow.theKingOfPiratesChapterEnd);
	}
}
