/*
 * Story tab that shows the localized mission story and the first objective as the goal, and starts
 * the shared graphic's event animation.
 */
using UnityEngine;

using TMPro;
using System.Text;

public class MissionTab_Story : ABMissionScreen
{
    public TextMeshProUGUI storyLabel;
    public TextMeshProUGUI goalLabel;

    public string Story
    {
        set
        {
            if(storyLabel != null)
            {
                // The value is treated as a localization key, whereas Goal receives text that is
                // already localized.
                storyLabel.text = LocalizationManager.LocalizedString(value);
            }

        }
    }

    public string Goal
    {
        set
        {
            if (goalLabel != null)
            {
                goalLabel.text = value;
            }
        }
    }

    protected override void PopulateUI()
    {
        Story = MissionData.story;

        StringBuilder objBuilder = new StringBuilder();

        stackManager.SharedGraphic.ActivateEventAnimation();

        // Only the first objective is used, so the mission needs at least one.
        objBuilder.Append(LocalizationManager.LocalizedString(MissionData.objectives[0]));

        Goal = objBuilder.ToString();

    }


    public void OnWatchCinematic()
    {

    }

}
