/*
 * Shows the total length of the listed chapters for the current difficulty and player count. Each
 * chapter adds its base duration, plus the first modifier whose key matches the player count. The
 * sum is split by 60.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class ChapterDurationLabel : MonoBehaviour
{
    private Text chapterDurationLabel;

    public ChapterData[] chaptersData;

    void Start()
    {
        chapterDurationLabel = GetComponent<Text>();
        int chapterDuration = 0;

        foreach (ChapterData item in chaptersData)
        {
            chapterDuration += item.chapterDuration[DataLayer.Instance.Difficulty];

            if (item.durationModifier != null)
            {
                int playerCount = DataLayer.Instance.PlayerCount;

                foreach (IntTuple mod in item.durationModifier)
                {
                    if (mod.key == playerCount)
                    {
                        chapterDuration += mod.val;
                        break;
                    }
                }
            }
        }

        // For example, a total of 135 gives 2 and 15, shown as "2 : 15 minutes".
        int minutes = chapterDuration / 60;

        chapterDurationLabel.text = string.Format("{0} : {1:D2} minutes", minutes, chapterDuration - minutes * 60);
    }
}
