/*
 * Lists a chapter's starting damages, one per line: the fixed entries first, then the additions
 * for the current difficulty.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

[RequireComponent(typeof(Text))]
public class ChapterStartingDamageLabel : MonoBehaviour
{
    private Text chapterStartingDamageLabel;

    public ChapterStartingDamageData damageData;

    void Start()
    {
        chapterStartingDamageLabel = GetComponent<Text>();

        // The capacity is only the entry count, an initial size; the builder grows as text is
        // appended.
        StringBuilder sb = new StringBuilder(damageData.startingDamages.Length + damageData.difficultyModifiers[DataLayer.Instance.Difficulty].additions.Length);
        foreach (string startDamage in damageData.startingDamages)
        {
            sb.Append(startDamage);
            // Every entry, including the last, is followed by a newline.
            sb.Append("\n");
        }

        foreach (string startDamage in damageData.difficultyModifiers[DataLayer.Instance.Difficulty].additions)
        {
            sb.Append(startDamage);
            sb.Append("\n");
        }

        chapterStartingDamageLabel.text = sb.ToString();
    }
}
