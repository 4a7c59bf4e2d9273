/*
 * Shows the end-of-mission result. Awake stops all audio. InitializeSection fills the difficulty,
 * fame and record labels, then a coroutine waits two seconds before passing fameResult + 1 to the
 * fame animator, so a result of 2 sets "fame" to 3.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EndMission_Results : LazySection
{
    public TextMeshProUGUI difficultyLabel;
    public TextMeshProUGUI isRecordLabel;
    public TextMeshProUGUI finalScoreLabel;


    // HONOR FAME SYSTEM
    public int fameResult;
    public Image[] fameBadges;
    public Animator fameAnimator;
    public Animator parrotAnimator;

    public int Difficulty
    {
        set
        {
            if (difficultyLabel != null)
            {
                // The difficulty number forms the localization key; for example, 1 gives
                // BRIEF_DIFFICULTY_1, and the localized result fills the label's format string.
                difficultyLabel.text = string.Format(LocalizationManager.LocalizedString("MSN_RESULT_DIFFICULTYLABEL"), LocalizationManager.LocalizedString(string.Format("BRIEF_DIFFICULTY_{0}", value)));
            }
        }
    }

    public bool IsRecord { private get; set; }

    void Awake()
    {
        AudioManager.Instance.StopAllAudio();
    }

    public override void InitializeSection(params GameObject[] initializationData)
    {
        Difficulty = DataLayer.Instance.Difficulty;
        
        if(finalScoreLabel != null)
        {
            finalScoreLabel.text = string.Format("(You gained {0} FAME)", fameResult.ToString());
        }

        
        // A record shows the new-record text; otherwise the plain win text is shown. Either way,
        // the label's parent is then activated.
        if (IsRecord)
        {
            isRecordLabel.text = LocalizationManager.LocalizedString("MSN_END_NEWRECORD");
        }
        else
        {
            isRecordLabel.text = LocalizationManager.LocalizedString("MSN_END_WIN");
        }

        isRecordLabel.transform.parent.gameObject.SetActive(true);

        StartCoroutine(animateFame());
    }

    IEnumerator animateFame()
    {

        yield return new WaitForSeconds(2f);
        int fameAnimatorValue = 1;

        fameAnimatorValue += fameResult;

        fameAnimator.SetInteger("fame", fameAnimatorValue);
    }

}
