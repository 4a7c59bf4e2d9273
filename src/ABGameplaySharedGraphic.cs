/*
 * Drives the shared gameplay overlay. It switches the canvas animator between screens by page
 * index, plays short-lived event and hourglass animations, and runs the exit and sinking
 * confirmation popups. Other code registers a sunk callback, and only SunkButtonCallback invokes
 * it; that method also moves the canvas to the Sinked screen, freezes the mission background and
 * retires the hourglass. The exit popup looks up the scene's ABTimerScreen and does not open while
 * that timer is starting or in its default state. On confirm it logs an analytics event, stops all
 * audio and loads the main menu after a three second delay.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
using TMPro;

public class ABGameplaySharedGraphic : StackSharedGraphic
{
	public RectTransform rootRect;

	public Button missionFailedButton;

	public Button surrenderButton;
	public GameObject eventAnimation;

	public TextMeshProUGUI missionGoal;

	public Animator goalAnimator;
	public Image upperHourglass;

	public Image bottomHourglass;

	public ParticleSystem hourglassPs;

	public Animator hourglassAnimator;

	public Animator canvasAnima;

	public CustomBackground customBackground;

	public GameObject freezeGameObject;
	public GameObject freezePauseGameObject;

	/// <summary>
	/// Values are sent as the canvas animator's pageIndex. UserInput is set to 3, the same as
	/// MissionEnd, and the implicit numbering continues from there, so Sinked is 4 and Vote is 5.
	/// </summary>
	public enum AnimatorScreen
	{
		Tab,
		Timer,
		ChapterEnd,
		MissionEnd,
		UserInput = 3,
		Sinked,
		Vote,
	}
	
	/// <summary>
	/// Shows the event animation for one second, after which the coroutine hides it again.
	/// </summary>
	public void ActivateEventAnimation()
	{
		eventAnimation.SetActive(true);
		StartCoroutine(DeactivateEventAnimation());
	}
	
	IEnumerator DeactivateEventAnimation()
	{
		yield return new WaitForSeconds(1f);
		eventAnimation.SetActive(false);
	}

	public void ActivateHourglass()
	{
		hourglassAnimator.gameObject.SetActive(true);
	}

	public void DeactivateAnimatorWrapper()
	{
		StartCoroutine(DeactivateHourglass());
	}
	/// <summary>
	/// Fires the "out" trigger and keeps the hourglass active for four seconds so its exit
	/// animation can play before the object is disabled.
	/// </summary>
	IEnumerator DeactivateHourglass()
	{
		hourglassAnimator.SetTrigger("out");
		yield return new WaitForSeconds(4);
		hourglassAnimator.gameObject.SetActive(false);
	}

	public void SetAnimatorStateToScreen(AnimatorScreen nextPage) {
		canvasAnima.SetInteger("pageIndex", (int)nextPage);
	}

	System.Action<Button> sunkCallback;

	/// <summary>
	/// Replaces any earlier callback; passing null makes SunkButtonCallback do nothing.
	/// </summary>
	public void SetCurrentSunkButtonCallback(System.Action<Button> callback)
	{
		sunkCallback = null;
		sunkCallback = callback;
	}

	/// <summary>
	/// Ignored until a callback is registered. The visual steps run before the callback, so by the
	/// time it runs the Sinked screen is selected and the background is stopped with its pause
	/// freeze overlay.
	/// </summary>
	public void SunkButtonCallback (Button sunkButton)
	{
		if (sunkCallback != null) {
			SetAnimatorStateToScreen (AnimatorScreen.Sinked);
			customBackground.StopAnimation(true);
			goalAnimator.SetTrigger ("sinked");
			StartCoroutine(DeactivateHourglass());
			sunkCallback (sunkButton);
		}
	}

	public void PromptExitConfirmPopup() {
		// Returns null when the scene has no timer screen; in that case the popup uses the
		// EXIT_CONFIG texts and shows its background.
		ABTimerScreen timerRef = FindObjectOfType<ABTimerScreen>();
		if (timerRef != null) {
			// No popup opens while the timer is starting or still holds the enum's default value;
			// otherwise the timer is paused before the popup appears.
			if (timerRef.TState == ABTimerScreen.TimerState.starting ||
				timerRef.TState == default(ABTimerScreen.TimerState)) {
				return;
			}
			timerRef.Pause();
		}
		GenericPopup exitConfirmPopup = null;
		if (timerRef == null) {
			exitConfirmPopup = DataLayer.GraphicResources.InstantiateBinarySurrenderPopup (
			rootRect,
			LocalizationManager.LocalizedString("EXIT_CONFIG_PROMPT_TITLE"),
			LocalizationManager.LocalizedString("EXIT_CONFIG_PROMPT_DESCRIPTION"),
			LocalizationManager.LocalizedString("BUTTON_LABEL_CANCEL"),
			LocalizationManager.LocalizedString("BUTTON_LABEL_CONFIRM"));
		} else {
			exitConfirmPopup = DataLayer.GraphicResources.InstantiateBinarySurrenderPopup (
		rootRect,
		LocalizationManager.LocalizedString("EXIT_PROMPT_TITLE"),
		LocalizationManager.LocalizedString("EXIT_PROMPT_DESCRIPTION"),
		LocalizationManager.LocalizedString("EXIT_PROMPT_CANCEL"),
		LocalizationManager.LocalizedString("EXIT_PROMPT_CONFIRM"));
		}
		exitConfirmPopup.DisplayBackground = (timerRef == null);
		// Button 0 cancels: it calls Pause on the timer, when there is one, and closes the popup.
		// Any other id confirms the exit.
		exitConfirmPopup.ButtonPressed += (int buttonId) => {
			if (buttonId == 0) {
				if (timerRef != null) {
					timerRef.Pause ();
				}
				exitConfirmPopup.Dispose ();
			} else {
				// A difficulty not matched below leaves this label empty.
				string difficultyString=string.Empty;
				switch(DataLayer.Instance.Difficulty)
				{
					case DifficultyManager.EASY: difficultyString="Easy"; break;
					case DifficultyManager.MEDIUM: difficultyString="Normal"; break;
					case DifficultyManager.HARD: difficultyString="Hell"; break;
				}
				// The mission index is reported one-based (CurrentMission() + 1), and first_time
				// is true when the current mission has not been completed before.
				DataLayer.SendAnalitycsCustomEvent("Missione abbandonata",new System.Collections.Generic.Dictionary<string, object>()
				{
					{"mission_index",DataLayer.Campaign.CurrentMission()+1},
					{"n_player",DataLayer.Instance.PlayerCount},
					{"difficulty",difficultyString},
					{"first_time",!DataLayer.Campaign.currentCampaign.IsMissionPreviouslyCompleted(DataLayer.Campaign.CurrentMission())}
				});
				// The popup is handed to the scene-change coroutine instead of being disposed
				// here, so its hide animation plays during the wait.
				StartCoroutine(DelayedChangeScene (exitConfirmPopup));
				// Uses Unity's object truth test, so a destroyed timer counts as missing.
				if (timerRef) {
					timerRef.soundGuard = true;
				}
				AudioManager.Instance.StopAllAudio ();
			}
		};
	}

	/// <summary>
	/// Hides the popup through its animator, waits three seconds, then loads the main menu scene by
	/// its build index.
	/// </summary>
	IEnumerator DelayedChangeScene (GenericPopup surrenderPopup)
	{
		surrenderPopup.popupAnimator.SetBool ("ShowScreen", false);
		yield return new WaitForSeconds (3);
		yield return SceneManager.LoadSceneAsync ((int)ABScenes.MainMenu);
	}

	/// <summary>
	/// Button 0 only closes the popup. Any other id runs the sinking sequence with surrenderButton
	/// as the argument and then closes the popup.
	/// </summary>
	public void PromptSinkedConfirmPopup() {
		ABTimerScreen timerRef = FindObjectOfType<ABTimerScreen> ();
		GenericPopup sinkConfirmPopup = DataLayer.GraphicResources.InstantiateBinaryPopup (
			rootRect,
			LocalizationManager.LocalizedString("SINKED_PROMPT_TITLE"),
			LocalizationManager.LocalizedString("SINKED_PROMPT_DESCRIPTION"),
			LocalizationManager.LocalizedString("SINKED_PROMPT_CANCEL"),
			LocalizationManager.LocalizedString("SINKED_PROMPT_CONFIRM"));
		sinkConfirmPopup.DisplayBackground = false;
		sinkConfirmPopup.ButtonPressed += (int buttonId) => {
			if (buttonId == 0) {
				sinkConfirmPopup.Dispose ();
			} else {
				SunkButtonCallback (surrenderButton);
				sinkConfirmPopup.Dispose ();
			}
		};
	}
}
