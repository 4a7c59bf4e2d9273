/*
 * Fills the objectives tab with the total round count and the localized objective list. The list
 * goes into two labels, one of them for the state after the animation. Hide and TriggerOut fire
 * animator triggers, and Hide also switches the shared graphic to its Timer state.
 */
using UnityEngine;

//texts
using TMPro;
using System.Text;

public class MissionTab_Objectives : ABMissionScreen
{
    public TextMeshProUGUI objectiveListLabel;
    public TextMeshProUGUI objectiveListLabelPostAnim;
    public TextMeshProUGUI totalRoundsLabel;

    public Animator paperAnima;
    public Animator parrotAnima;

    /// <summary>
    /// Write-only; the same text goes to both labels, and either label may be absent.
    /// </summary>
    public string ObjectivesList
    {
        set
        {
            if (objectiveListLabel != null)
            {
                objectiveListLabel.text = value;
            }

            if(objectiveListLabelPostAnim != null)
            {
                objectiveListLabelPostAnim.text = value;
            }
        }
    }

    public int TotalRounds
    {
        set
        {
            if (totalRoundsLabel != null)
            {
                // The localized string is a format string that receives the round count as its
                // first argument.
                totalRoundsLabel.text = string.Format(LocalizationManager.LocalizedString("TAB_OBJ_ROUNDS_NUM"),value);
            }
        }
    }

    protected override void PopulateUI()
    {
        // The total round count is taken from the chapter collection for the current difficulty.
        TotalRounds = MissionData.chapters[DataLayer.Instance.Difficulty].Length;

        //objectives label

        StringBuilder objBuilder = new StringBuilder();

        for (int i = 0; i < MissionData.objectives.Length; i++)
        {
            objBuilder.Append(LocalizationManager.LocalizedString(MissionData.objectives[i]));

            // A newline goes only between entries, so there is none at the end; with no
            // objectives, an empty string is formatted into the goal text.
            if(i + 1 < MissionData.objectives.Length)
            {
                objBuilder.Append("\n");
            }
        }
        ObjectivesList = string.Format(LocalizationManager.LocalizedString("TAB_OBJ_MISSIONGOAL"), objBuilder.ToString());
    }

    public void Hide()
    {
        if (paperAnima != null)
        {
            paperAnima.SetTrigger("active");
        }

        if (stackManager.SharedGraphic != null)
        {
            stackManager.SharedGraphic.SetAnimatorStateToScreen(ABGameplaySharedGraphic.AnimatorScreen.Timer);
        }
    }

    public void TriggerOut()
    {
        // The trigger fires only while the parrot is active in the hierarchy.
        if (parrotAnima.gameObject.activeInHierarchy)
        {
            parrotAnima.SetTrigger("out");
        }
    }
}
