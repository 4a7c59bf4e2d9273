/*
 * Chapter-end screen that lists the chapter's end conditions for the current difficulty and lets
 * the player report success or failure. Either path sets PositiveResult and pushes the next
 * screen.
 */
using System;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class ABChapterEndScreen : ABMissionScreen {

    public TextMeshProUGUI actionsListLabel;


    System.Action<Button> SunkCallback {
        set {
            // Ignored when no shared graphic exists.
            if ( stackManager.SharedGraphic != null ) {
                stackManager.SharedGraphic.SetCurrentSunkButtonCallback(value);
            }
        }
    }

    public string ActionsList {
        set {
            if ( actionsListLabel != null ) {
                actionsListLabel.text = value;
            }
        }
    }

    /// <summary>
    /// Resetting a pending in trigger before setting out stops a queued in from firing after out on
    /// the goal animator.
    /// </summary>
    protected override void PopulateUI() {
        StringBuilder sb = new StringBuilder ();

        stackManager.SharedGraphic.goalAnimator.ResetTrigger ( "in" );
        stackManager.SharedGraphic.goalAnimator.SetTrigger ( "out" );

        foreach ( string goal in MissionData.chapters[DataLayer.Instance.Difficulty].list[DataLayer.Session.CurrentChapter].endConditions ) {
            sb.Append (LocalizationManager.LocalizedString(goal));
            sb.Append("\n");
        }

        // Trims only the trailing newline that the loop adds after the last goal; no goals gives
        // an empty list.
        ActionsList = string.Format ("{0}", sb.ToString().TrimEnd('\n'));
    }

    /// <summary>
    /// Called when mission has been completed flow
    /// </summary>
    public void OnMissionCompleted() {
        //set positive result to true
        PositiveResult = true;
        PushNextScreen();
    }

    public bool PositiveResult { get; private set; }

    public void OnMissionFailed(Button failButton) {
        // Registers this same method as the shared sunk button's callback before reporting
        // failure.
        SunkCallback = OnMissionFailed;
        PositiveResult = false;
        PushNextScreen();
        stackManager.SharedGraphic.SetAnimatorStateToScreen(ABGameplaySharedGraphic.AnimatorScreen.Sinked);
    }

}
