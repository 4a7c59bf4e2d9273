/*
 * Editor-set data for one mission chapter: its texts, next section, duration, last-chapter flag,
 * and event and chapter data. It has no behaviour.
 */
using UnityEngine;

public class MissionObjectivesHodler : MonoBehaviour
{
    public string missionTitle;
    public string missionChapterTitle;
    public string missionObjectives;
    public string missionSpecialRules;
    public LazySection nextChapter;

    public float chapterDuration;

    public bool isLastChapter;

    public ChapterEventsData suddenEventsData;
    public ChapterData chapterData;
}
