/*
 * Builds the end-of-mission result screen. PopulateUI picks the failure or success result section
 * by PositiveResult and places it under content. On success it turns ResultScore into a fame
 * count, records the campaign result and sends an analytics event; on failure it sends a failure
 * event. SetMissionResults has to run before InitializeSection triggers PopulateUI, since both
 * branches read those properties. OnConfirm later ends in the main menu scene, either through an
 * upgrade-unlock popup or through a timed exit coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;
using System.Collections;
using System.Collections.Generic;


public class ABEndMissionScreen : ABMissionScreen
{
    public RectTransform content;

    public RectTransform animationRect;

    public GameObject inputInhibitor;

    [Tooltip("0 negative, 1 positive")]
    public LazySection[] resultsRef;

    public TextMeshProUGUI missionTitleLabel;
    public TextMeshProUGUI missionResRecapLabel;

    /// <summary>
    /// Write-only: the value is treated as a localization key, and nothing happens when no title
    /// label is assigned.
    /// </summary>
    public string MissionTitle
    {
        set
        {
            if(missionTitleLabel != null)
            {
                missionTitleLabel.text = LocalizationManager.LocalizedString(value);
            }
        }
    }

    /// <summary>
    /// Write-only: picks one of two localized keys for the recap label, and does nothing without a
    /// label.
    /// </summary>
    public bool MissionPositiveResults
    {
        set
        {
            if(missionResRecapLabel != null)
            {
                missionResRecapLabel.text = value ? LocalizationManager.LocalizedString("TAB_TITLE_8") : LocalizationManager.LocalizedString("TAB_TITLE_9");
            }
        }
    }

    /// <summary>
    /// Filled by SetMissionResults and read by PopulateUI, CalculateFame and OnConfirm, so they
    /// must be set before the screen is initialized.
    /// </summary>
    public bool PositiveResult { get; set; }
    public int ResultScore { get; set; }

    /// <summary>
    /// Result section component kept so DelayedChangeScene can reach its parrot animator; it stays
    /// null until PopulateUI has run.
    /// </summary>
    private EndMission_Results scoreScreen;

    public void SetMissionResults(bool passed, int score)
    {
        PositiveResult = passed;
        ResultScore = score;
    }

    protected override void PopulateUI()
    {
        MissionTitle = this.MissionData.title;

        // Convert.ToInt32 maps false to 0 and true to 1, so resultsRef needs both entries in the
        // order its tooltip gives.
        LazySection resultScreen = GameObject.Instantiate(resultsRef[System.Convert.ToInt32(PositiveResult)]);

        resultScreen.transform.position = Vector3.zero;

        resultScreen.rect.SetParent(content);
        resultScreen.rect.localScale = Vector3.one;
        resultScreen.rect.localPosition = Vector3.zero;
        // A zero sizeDelta makes the section exactly as large as its anchor area inside content.
        resultScreen.rect.sizeDelta = Vector2.zero;

        // Only the x position comes from the graphic resources helper; the current y is kept.
        animationRect.anchoredPosition = new Vector2( 
            DataLayer.GraphicResources.MoveAnimationAnchoredPos(-136, -474), animationRect.anchoredPosition.y
        );

        scoreScreen = resultScreen.GetComponent<EndMission_Results>();

        if (PositiveResult)
        {
            // fameResult counts how many thresholds the score reached, from 0 up to the number of
            // thresholds.
            scoreScreen.fameResult = CalculateFame();

            bool isNewRecord = DataLayer.Campaign.CurrentCampaignMissionEnded(DataLayer.Session.CurrentMissionId, DataLayer.Instance.Difficulty,
                PositiveResult,scoreScreen.fameResult+1);


            scoreScreen.IsRecord = isNewRecord;

            // Initialized only after fameResult and IsRecord are set, so the section sees the
            // final values.
            scoreScreen.InitializeSection();

            AudioManager.PlayParallel("sfx_mission complete", "Sound");
            string diff = string.Empty;

            // Difficulty values other than the three cases leave the analytics label empty.
            switch (DataLayer.Instance.Difficulty)
            {
                case DifficultyManager.EASY:
                    diff = "Easy";
                    break;
                case DifficultyManager.MEDIUM:
                    diff = "Normal";
                    break;
                case DifficultyManager.HARD:
                    diff = "Hell";
                    break;
            }

            string missionSuccess = "Missione completata";

            Dictionary<string, object> custom_parameter = new Dictionary<string, object>();
            custom_parameter.Add("mission_index", DataLayer.Campaign.CurrentMission() + 1);
            custom_parameter.Add("score", scoreScreen.fameResult + 1);
            custom_parameter.Add("n_player", DataLayer.Instance.PlayerCount);
            custom_parameter.Add("difficulty", diff);
            custom_parameter.Add("first_time", DataLayer.Campaign.currentCampaign.IsMissionPreviouslyCompleted(DataLayer.Campaign.CurrentMission()));

            DataLayer.SendAnalitycsCustomEvent(missionSuccess, custom_parameter);
        }
        else
        {
            string diff = string.Empty;

            switch (DataLayer.Instance.Difficulty)
            {
                case DifficultyManager.EASY:
                    diff = "Easy";
                    break;
                case DifficultyManager.MEDIUM:
                    diff = "Normal";
                    break;
                case DifficultyManager.HARD:
                    diff = "Hell";
                    break;
            }

            string missionFail = "Missione fallita";

            Dictionary<string, object> custom_parameter = new Dictionary<string, object>();
            custom_parameter.Add("mission_index", DataLayer.Campaign.CurrentMission() + 1);
            custom_parameter.Add("n_player", DataLayer.Instance.PlayerCount);
            custom_parameter.Add("difficulty", diff);
            custom_parameter.Add("first_time", !DataLayer.Campaign.currentCampaign.IsMissionPreviouslyCompleted(DataLayer.Campaign.CurrentMission()));

            DataLayer.SendAnalitycsCustomEvent(missionFail, custom_parameter);

            AudioManager.PlayParallel("sfx_mission failed", "Sound");
        }

        // The shared gameplay graphic is optional; when present it is switched to its mission-end
        // animator state.
        if (stackManager.SharedGraphic != null)
        {
            ABGameplaySharedGraphic sg = stackManager.SharedGraphic;

            sg.ActivateEventAnimation();
            sg.SetAnimatorStateToScreen(ABGameplaySharedGraphic.AnimatorScreen.MissionEnd);
        }
    }

    /// <summary>
    /// Uses the thresholds for the current difficulty and counts every one the score meets, without
    /// assuming they are sorted. For example, thresholds {100, 250, 400} and score 300 give 2.
    /// </summary>
    public int CalculateFame()
    {
        FameThresholds thresholds = this.MissionData.fameBounds[DataLayer.Instance.Difficulty];
        int[] fameThr = thresholds.thresholds;

        int counter = 0;
        for (int i = 0; i < fameThr.Length; i++)
        {
            Debug.Log("Score Thresholds = " + fameThr[i]);
            if (ResultScore >= fameThr[i])
            {
                counter++;
            }
        }

        return counter;
    }

    public void OnConfirm()
    {
        // With a reward upgrade on success, the scene changes only when the popup reports a button
        // press, whatever its id.
        if (PositiveResult && this.MissionData.rewardUpgrade != Upgrades.None)
        {
            CardDescriptionPopup p = DataLayer.GraphicResources.InstantiateUnlockedUpgradePopup(rect, this.MissionData.rewardUpgrade);
            p.ButtonPressed += delegate (int buttonId)
            {
                SceneManager.LoadScene((int)ABScenes.MainMenu);
                return;
            };
        }
        else
        {
            // Blocks input for the length of the coroutine so the confirm action cannot start
            // twice.
            inputInhibitor.SetActive(true);
            StartCoroutine(DelayedChangeScene());
        }
    }

    /// <summary>
    /// Plays the parrot exit trigger, waits one second, hides the screen, waits three more seconds,
    /// then loads the main menu asynchronously. It needs scoreScreen to be set by PopulateUI.
    /// </summary>
    IEnumerator DelayedChangeScene()
    {
        scoreScreen.parrotAnimator.SetTrigger("out");
        yield return new WaitForSeconds(1.0f);
        GetComponent<Animator>().SetBool("ShowScreen", false);
        yield return new WaitForSeconds(3);
        yield return SceneManager.LoadSceneAsync((int)ABScenes.MainMenu);
    }
}
