/*
 * Shows how many rounds remain in the mission and switches the shared graphic to its Tab state.
 */
using UnityEngine;
using TMPro;


public class MissionTab_Resume : ABMissionScreen
{
    public TextMeshProUGUI remainingRoundsLabel;

    public int Rounds
    {
        set
        {
            if(remainingRoundsLabel != null)
            {
                remainingRoundsLabel.text = string.Format(LocalizationManager.LocalizedString("TAB_RESUME_ROUNDS_NUM"), value);
            }
        }
    }


    protected override void PopulateUI()
    {
        // Example: with 5 chapters and the current chapter at 2, this shows 3, so the current
        // chapter counts as remaining.
        Rounds = MissionData.chapters[DataLayer.Instance.Difficulty].list.Length - DataLayer.Session.CurrentChapter;

        if (stackManager.SharedGraphic != null)
        {
            stackManager.SharedGraphic.SetAnimatorStateToScreen(ABGameplaySharedGraphic.AnimatorScreen.Tab);
        }
    }

}
