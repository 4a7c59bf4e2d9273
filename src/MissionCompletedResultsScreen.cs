/*
 * Shows the final score handed over by the previous screen. It then reveals fame badges one every
 * half second for as long as the score meets each successive threshold of the current difficulty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MissionCompletedResultsScreen : BasicUIScreen
{
    public Text finalScoreLabel;
    public ChapterFameResults fameResults;
    public Image[] fameBadges;

    /// <summary>
    /// Callers can only write this value; InputSummaryScreen sets it before this screen is shown.
    /// </summary>
    public int FinalScore { private get; set; }

    public override void InitializeSection(params GameObject[] initializationData)
    {

    }

    public override void OnIsShown()
    {
        if(finalScoreLabel != null)
            finalScoreLabel.text = "(You gained " + FinalScore.ToString() + " FAME)";

            
        StartCoroutine(animateFame());
    }


    IEnumerator animateFame()
    {
        float elapsed = 0.0f;
        float next = 0.5f;
        int step = 0;

        int[] thresholds = fameResults.difficultyValues[DataLayer.Instance.Difficulty].thresholds;

        // The loop runs while elapsed < next, and each badge pushes next 0.5 s further. Example:
        // thresholds {10, 20, 30} with a score of 25 show badge 0 at 0.5 s and badge 1 at 1.0 s;
        // at 1.5 s, 25 < 30 and the loop ends.
        while (elapsed < next)
        {
            elapsed += Time.deltaTime;

            if(step < thresholds.Length && elapsed >= next && FinalScore >= thresholds[step])
            {
                next += 0.5f;
                // Badge index matches threshold index, so fameBadges needs an entry for every
                // threshold the score can reach.
                fameBadges[step].gameObject.SetActive(true);
                step++;
            }

            yield return null;
        }
    }
}
