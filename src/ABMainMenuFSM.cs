/*
 * Runs the main menu scene. Awake fits the camera to wide screens, wires the news buttons, shows a
 * news panel at most once a day inside a fixed date window, loads or creates the campaign, and
 * chooses one of three entry modes from DataLayer flags: straight to the menu, the game-ending
 * overlay, or the map after a timed loading overlay. updateMapUI reads campaign progress and sets
 * every mission island to completed, active or locked through the nested UI helpers. The options,
 * reset, credits and map popups are built by DataLayer.GraphicResources and lead into one another
 * through their ButtonPressed handlers. Choosing a mission in its briefing starts the session
 * mission and loads the gameplay scene after a short delay.
 */
using UnityEngine;
using System;
#region Types1
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

#endregion

public class ABMainMenuFSM : MonoBehaviour 
{
	public Camera mainCamera;
	public CanvasScaler canvasScaler;
	/// <summary>
	/// Inspector group of menu widgets. The per-mission arrays are indexed by mission number and
	/// must be at least as long as missionSelectors, because updateMapUI uses the same index in all
	/// of them.
	/// </summary>
	[System.Serializable]
	public class UI
	{
		public Image totalScoreStar;
		public TMPro.TextMeshProUGUI scoreLabel;
		public Animator menuAnimator;
		public GameObject loadingOverlay;
		public GameObject endingOverlay;
		public GameObject menuStart;
		public GameObject deckKnife;
		public GameObject inputInhibitor;

		public Image[] missionsImages;
		public Image[] missionsActiveImages;
		public Image[] missionsPressedImages;

		public SCToggle[] missionSelectors;
		
		public RectTransform[] unlockedMissions;

		public Animator[] unlockedMissionsTitleAnimator;
		public Animator[] unlockedMissionsRouteAnimator;
		public Text debugText;
		
		public Color lockedMissionColor;

		[System.Serializable]
		public class Island
		{
			public Sprite completed;
			public Sprite active;
		}

		/// <summary>
		/// One entry per mission; a null sprite leaves that mission's current sprite in place.
		/// </summary>
		public Island[] sprites;

		public float inputInhibitionDelay = 1.0f;

		/// <summary>
		/// The label text is the stored value. The getter strips a trailing percent sign and parses
		/// the rest, so "42%" gives 42, and a label without a number makes int.Parse throw. The
		/// setter writes "42%" and fills the star to 0.42.
		/// </summary>
		public int Score
		{
			get
			{
				return (int.Parse(scoreLabel.text.TrimEnd('%')));
			}
			set
			{
				scoreLabel.text = value.ToString() + "%";
				totalScoreStar.fillAmount = value / 100f;
			}
		}

		/// <summary>
		/// All three images get the same sprite, so the normal, active and pressed states look the
		/// same.
		/// </summary>
		void SetMissionSprite(int mission, Sprite s)
		{
			missionsImages[mission].sprite = s;
			missionsActiveImages[mission].sprite = s;
			missionsPressedImages[mission].sprite = s;
		}
		
		/// <summary>
		/// Coroutine. Route animators are driven only for missions below 9. The mission just before
		/// CurrentMission(), which is 2 when CurrentMission() returns 3, waits one second and gets
		/// route value 2 and title value 1. Every other completed mission gets route value 1 at
		/// once and title value 2.
		/// </summary>
		public IEnumerator SetMissionComplete(int mission)
		{
			missionSelectors[mission].IsInteractable = true;
			
			unlockedMissions[mission].gameObject.SetActive(true);
			
			if (sprites[mission].completed != null)
			{
				SetMissionSprite(mission, sprites[mission].completed);
			}
			
			missionsImages[mission].color = Color.white;

			if (mission < 9)
			{
				if(mission == DataLayer.Campaign.CurrentMission() - 1)
				{
					yield return new WaitForSeconds(1);
					unlockedMissionsRouteAnimator[mission].SetInteger("finished", 2);
				}
				else
				{
					unlockedMissionsRouteAnimator[mission].SetInteger("finished", 1);

				}
			}
			
			if(mission == DataLayer.Campaign.CurrentMission()-1)
			{
				unlockedMissionsTitleAnimator[mission].SetInteger("discovered", 1);

			}
			else
			{
				unlockedMissionsTitleAnimator[mission].SetInteger("discovered", 2);
			}
		}
		
		/// <summary>
		/// A locked mission shows its active sprite, tinted with lockedMissionColor, and cannot be
		/// selected.
		/// </summary>
		public void SetMissionLocked(int mission)
		{
			if (sprites[mission].active != null)
			{
				SetMissionSprite(mission, sprites[mission].active);
			}
			
			missionSelectors[mission].IsInteractable = false;
			
			unlockedMissions[mission].gameObject.SetActive(false);
			
			missionsImages[mission].color = lockedMissionColor;
		}
		
		/// <summary>
		/// Coroutine that applies the active look only after two seconds.
		/// </summary>
		public IEnumerator SetMissionActive(int mission)
		{
			yield return new WaitForSeconds(2);
			if (sprites[mission].active != null)
			{
				SetMissionSprite(mission, sprites[mission].active);
			}
			
			unlockedMissions[mission].gameObject.SetActive(false);
			
			missionsImages[mission].color = Color.white;
			
			missionSelectors[mission].IsInteractable = true;
		}
	}
	
	public UI menuUI;
	public GameObject newsUiGo;
	public Button newsButton;
	public Button quitNewsButton;
	public Button velinaNewsButton;
	RectTransform selfRT;
	Animator activeIsland;
	string kickstarterUrl = "https://campaign.example/news";

	/// <summary>
	/// Stored in PlayerPrefs under "hasSeenNews" as the text of a DateTime; reads back null when
	/// nothing has been saved.
	/// </summary>
	public string LastTimeSawNews
	{
		get
		{
			return (PlayerPrefs.GetString("hasSeenNews", null));
		}
		set
		{
			PlayerPrefs.SetString("hasSeenNews", value);
		}
	}

	/// <summary>
	/// Plays the knife effect 0.3 seconds after the menu is entered.
	/// </summary>
	IEnumerator KnifeSoundCo()
	{
		yield return new WaitForSeconds(0.3f);
		AudioManager.PlayParallel("sfx_knife", "Sound");
	}

	public void CloseNews()
	{
		newsUiGo.SetActive(false);
	}

	public void GoToNews()
	{
		Application.OpenURL(kickstarterUrl);
	}
	
	void Awake()
	{
		var isContainingExclusivePortion = CiurmAppInitialLoading.Aspect >= 1.83f;
		if(isContainingExclusivePortion)
		{
			mainCamera.rect = new Rect(0.0894909f, 0, 0.821018f, 1);
			canvasScaler.matchWidthOrHeight = 1;
		}

		menuUI.debugText.text = CiurmAppInitialLoading.Aspect.ToString();
		quitNewsButton.onClick.AddListener(CloseNews);
		newsButton.onClick.AddListener(GoToNews);
		velinaNewsButton.onClick.AddListener(CloseNews);

		// The news panel is considered only while the local clock falls inside a fixed window.
		bool isNewsAvailable = DateTime.Now >= new DateTime(2019, 3, 25) && DateTime.Now <= new DateTime(2019, 4, 12);

		if (isNewsAvailable)
		{
			// On first use, a date earlier than the window is stored so that the check below
			// passes the first time.
			if (string.IsNullOrEmpty(LastTimeSawNews))
			{
				DateTime initDate = new DateTime(2019, 1, 1);
				LastTimeSawNews = initDate.ToString();
			}

			var lastTimeCoiVisited = DateTime.Parse(LastTimeSawNews);
			TimeSpan difference = DateTime.UtcNow - lastTimeCoiVisited;
			Debug.Log(difference.Days);

			// TimeSpan.Days counts whole days, so a visit 30 hours ago gives 1 and shows the
			// panel, while 23 hours gives 0 and does not. Storing the current time after showing
			// limits the panel to once a day.
			if ((DateTime.UtcNow - lastTimeCoiVisited).Days >= 1)
			{
				newsUiGo.SetActive(isNewsAvailable);
				LastTimeSawNews = DateTime.UtcNow.ToString();
			}
		}

		selfRT = GetComponent<RectTransform>();
		
		// Campaign slot 0 is loaded; when that fails, a new campaign is created.
		if(!DataLayer.Campaign.LoadCampaign(0))
		{
			DataLayer.Campaign.NewCampaign();
		}
		
		// goToMenu is used once: it is cleared here, so the next time this scene loads it opens to
		// the map unless the flag is set again.
		if (DataLayer.goToMenu)
		{
			menuUI.menuAnimator.SetBool("menu", true);
			DataLayer.goToMenu = false;
			AudioManager.PlayMainMusic("music_menu");
			AudioManager.PlayMusicParallel("music_amb_ship", "Music");
			
			StartCoroutine(KnifeSoundCo());
		}
		
		else if (!DataLayer.goToMenu && DataLayer.goToEnding)
		{
			string eventName = "Fine gioco";
			Dictionary<string, object> eventParameters = new Dictionary<string, object>();
			
			eventParameters.Add("all_score", DataLayer.Campaign.TotalScore);
			eventParameters.Add("percent", DataLayer.Campaign.TotalScore * 2);
			
			DataLayer.SendAnalitycsCustomEvent(eventName, eventParameters);

			menuUI.menuAnimator.SetBool("menu", false);
			menuUI.loadingOverlay.SetActive(true);
			menuUI.endingOverlay.SetActive(true);

			updateMapUI();
		}
		else
		{
			AudioManager.PlayMainMusic("music_menu");
			AudioManager.PlayMusicParallel("music_amb_ship", "Music");
			menuUI.loadingOverlay.SetActive(true);
			StartCoroutine(DeactivateLoading());
			menuUI.menuAnimator.SetBool("menu", false);

			updateMapUI();
		}
	}
	
	IEnumerator DeactivateLoading()
	{
		yield return new WaitForSeconds(3);
		menuUI.loadingOverlay.SetActive(false);
	}
	
	/// <summary>
	/// Input is blocked for inputInhibitionDelay seconds while the animator returns to the menu.
	/// </summary>
	public void BackToMenuPressed()
	{
		StartCoroutine(InputInhibitionDelay());
		
		menuUI.menuAnimator.SetBool("menu", true);
	}

	public void OnStartGamePressed()
	{
		menuUI.menuAnimator.SetBool("menu", false);
		StartCoroutine(ResetMenu());
		
		updateMapUI();
	}

	/// <summary>
	/// After three seconds the knife comes back and menuStart is switched off and on again, which
	/// runs its OnDisable and OnEnable once more.
	/// </summary>
	IEnumerator ResetMenu()
	{
		yield return new WaitForSeconds(3);
		menuUI.deckKnife.SetActive(true);
		menuUI.menuStart.SetActive(false);
		menuUI.menuStart.SetActive(true);
	}
	
	public void OnResetScorePressed()
	{
		var resetConfirmPopup = DataLayer.GraphicResources.InstantiateBinaryPopup
		(
			selfRT,
			LocalizationManager.LocalizedString("RESET_SAVEFILE_PROMPT_TITLE"),
			LocalizationManager.LocalizedString("RESET_SAVEFILE_PROMPT_DESCRIPTION"),
			LocalizationManager.LocalizedString("RESET_SAVEFILE_PROMPT_CANCEL"),
			LocalizationManager.LocalizedString("RESET_SAVEFILE_PROMPT_CONFIRM")
		);
		resetConfirmPopup.DisplayBackground = true;
		// Fixed offsets place and size the popup inside selfRT.
		resetConfirmPopup.GetComponent<RectTransform>().offsetMax = new Vector2(5, 1990);
		resetConfirmPopup.GetComponent<RectTransform>().offsetMin = new Vector2(-5, 1989);
		
		// Both buttons close the popup and reopen the options popup; only a non-zero id erases
		// progress, after sending an event with the one-based last mission and the total score.
		resetConfirmPopup.ButtonPressed += (buttonId) =>
		{
			//CANCEL OPTION HAS ID 0
			if(buttonId == 0)
			{
				resetConfirmPopup.Dispose();
				OnMenuOptionPressed();
			}
			else
			{
				string eventName = "Erase progress";
				Dictionary<string, object> eventParameters = new Dictionary<string, object>();

				eventParameters.Add("last_msn", DataLayer.Campaign.CurrentMission() + 1);
				eventParameters.Add("all_score", DataLayer.Campaign.TotalScore);
				eventParameters.Add("percent", DataLayer.Campaign.TotalScore * 2);

				DataLayer.SendAnalitycsCustomEvent(eventName, eventParameters);

				ResetSave();
				resetConfirmPopup.Dispose();
				OnMenuOptionPressed();
			}
		};
	}
	
	public void OnMenuOptionPressed()
	{
		var menuOptionsPopup = DataLayer.GraphicResources.InstantiateBinaryMenuOptionPopup
		(
			selfRT,
			string.Empty,
			string.Empty,
			string.Empty
		);
		menuOptionsPopup.DisplayBackground = true;

		// Ids 0 and 1 replace this popup with the credits or reset popup. Ids 2 and 3 toggle music
		// and sound through popupButtons 0 and 1 and leave the popup open.
		menuOptionsPopup.ButtonPressed += (buttonId) =>
		{
			if (buttonId == 0)
			{
				OnCreditsPressed();
				menuOptionsPopup.Dispose();

				DataLayer.SendAnalitycsCustomEvent("Click credits", new Dictionary<string, object>());
			}
			else if (buttonId == 1)
			{
				OnResetScorePressed();
				menuOptionsPopup.Dispose();
			}
			else if (buttonId == 2)
			{
				ToggleMusic(menuOptionsPopup.popupButtons[0]);
			}
			else if (buttonId == 3)
			{
				ToggleSound(menuOptionsPopup.popupButtons[1]);

			}
		};
	}
	
	public void OnCreditsPressed()
	{
		var creditsPopup = DataLayer.GraphicResources.InstantiateBinaryPopupCredits(selfRT);
		creditsPopup.DisplayBackground = true;
		
		// Only id 0 is handled; it closes the credits and returns to the options popup.
		creditsPopup.ButtonPressed += (buttonId) =>
		{
			if(buttonId == 0)
			{
				creditsPopup.Dispose();
				OnMenuOptionPressed();
			}
		};
	}

	public void OnPrivacyPressed()
	{
		Application.OpenURL("http://publisher.example/privacy-policy-ciurmapp/");
	}

	public void OnMapOptionPressed()
	{
		var mapOptionsPopup = DataLayer.GraphicResources.InstantiateBinarMapOptionyPopup
		(
			selfRT,
			string.Empty,
			string.Empty,
			string.Empty
		);
		mapOptionsPopup.DisplayBackground = true;

		// Ids 0 and 1 toggle music and sound in place; id 2 returns to the menu and closes the
		// popup.
		mapOptionsPopup.ButtonPressed += (buttonId) =>
		{
			if (buttonId == 0)
			{
				ToggleMusic(mapOptionsPopup.popupButtons[0]);
			}
			else if (buttonId == 1)
			{
				ToggleSound(mapOptionsPopup.popupButtons[1]);

			}
			else if (buttonId == 2)
			{
				BackToMenuPressed();
				mapOptionsPopup.Dispose();

			}
		};
	}

	public void OnCrossPromoPressed()
	{
		DataLayer.SendAnalitycsCustomEvent("Click crosspromo", new Dictionary<string, object>());
		Application.OpenURL("http://www.publisher.example");
	}
	
	/// <summary>
	/// Only the campaign data is reset here; the map UI is not refreshed.
	/// </summary>
	void ResetSave()
	{
		DataLayer.Campaign.SetCurrentMission(0);
		DataLayer.Campaign.currentCampaign.DeleteRecords();
	}
	
	public void CloseGameEnding()
	{
		menuUI.loadingOverlay.SetActive(false);
		DataLayer.goToEnding = false;
	}
	
	/// <summary>
	/// Flips MuteSound between 0 and 1. GetComponentsInChildren also returns the button's own
	/// Image, so index 1 is the first Image under it, and that Image is shown while the flag is 1.
	/// </summary>
	public void ToggleSound(Button button)
	{
		if (DataLayer.Instance.MuteSound == 0)
		{
			DataLayer.Instance.MuteSound = 1;
			
			button.GetComponentsInChildren<Image>()[1].enabled = true;

		}
		else
		{
			DataLayer.Instance.MuteSound = 0;

			button.GetComponentsInChildren<Image>()[1].enabled = false;
		}
	}

	/// <summary>
	/// Same flag handling as ToggleSound. When the flag becomes 1 and the main music source is not
	/// playing, menu music and sea ambience are started.
	/// </summary>
	public void ToggleMusic(Button button)
	{
		if (DataLayer.Instance.MuteMusic == 0)
		{
			DataLayer.Instance.MuteMusic = 1;
			
			button.GetComponentsInChildren<Image>()[1].enabled = true;

			if (AudioManager.Instance.mainMusicSource.isPlaying == false)
			{
				AudioManager.PlayMainMusic("music_menu");
				AudioManager.PlayMusicParallel("music_amb_sea", "Music");
			}
		}
		else
		{
			DataLayer.Instance.MuteMusic = 0;
			
			button.GetComponentsInChildren<Image>()[1].enabled = false;
		}
	}
	
	/// <summary>
	/// Scores are loaded and totalled before the mission states are set. With currentMission 2,
	/// missions 0 and 1 are completed, mission 2 becomes active after its two-second delay, and
	/// missions 3 and above are locked.
	/// </summary>
	void updateMapUI()
	{
		
		DataLayer.Campaign.currentCampaign.LoadScores();
		DataLayer.Campaign.currentCampaign.ComputeTotalScore();
		
		menuUI.Score = DataLayer.Campaign.TotalScore;
		
		int currentMission = DataLayer.Campaign.currentCampaign.currentMission;
		
		Debug.Log("Current mission is " + (Missions)currentMission);
		
		for (int i = 0; i < menuUI.missionSelectors.Length; ++i)
		{
			if(currentMission == i)
			{
				StartCoroutine(menuUI.SetMissionActive(i));
			}
			else
			{
				if(i < currentMission)
				{
					StartCoroutine(menuUI.SetMissionComplete(i));
				}
				else
				{
					menuUI.SetMissionLocked(i);
				}
			}
			
			// These two lines apply at once, without waiting for the coroutines: selectable for
			// every mission up to the current one, unlocked overlay only for missions before it.
			menuUI.missionSelectors[i].IsInteractable = (currentMission >= i) ? true : false;
			menuUI.unlockedMissions[i].gameObject.SetActive((currentMission > i) ? true : false) ;
		}
	}
	
	/// <summary>
	/// Keeps the inhibitor object active for inputInhibitionDelay seconds.
	/// </summary>
	IEnumerator InputInhibitionDelay()
	{
		menuUI.inputInhibitor.SetActive(true);
		yield return new WaitForSeconds(menuUI.inputInhibitionDelay);
		menuUI.inputInhibitor.SetActive(false);
	}
	
	public void OpenMissionBriefing(int missionId)
	{
		// Only one island animator stays active at a time; the previous one is switched off first.
		if (activeIsland != null)
		{
			activeIsland.SetBool("active", false);
			activeIsland = null;
		}

		// Missions without a title animator, or with an index past the array, open the briefing
		// without highlighting an island.
		if (missionId < menuUI.unlockedMissionsTitleAnimator.Length && menuUI.unlockedMissionsTitleAnimator[missionId] != null)
		{
			activeIsland = menuUI.unlockedMissionsTitleAnimator[missionId];
			activeIsland.SetBool("active", true);
		}

		StartCoroutine(InputInhibitionDelay());
		
		var briefingPopup = DataLayer.GraphicResources.InstantiateBriefPopup(selfRT, missionId);

		// Any button on the briefing starts the mission; the button index is not checked.
		briefingPopup.ButtonPressed += (bIndex) =>
		{
			DataLayer.Session.StartMission(missionId);
			StartCoroutine(loadGameplay(missionId, briefingPopup));
		};
	}
	
	IEnumerator loadGameplay(int mission, MissionBriefingPopup popup)
	{
		yield return new WaitForSeconds(2);

		// The gameplay scene is loaded by its build index after a two-second wait.
		SceneManager.LoadScene((int)ABScenes.Gameplay);
	}
}
