using System.Collections.Generic;
using UnityEngine;

public class ChapterData : ScriptableObject
{
	public string missionTitle;
	public string missionChapterTitle;
	public string missionObjectives;
	public string missionSpecialRules;

	public LazySection nextChapter;
	public bool isLastChapter;

	public int[] chapterDuration; // seconds, per difficulty
	public List<IntTuple> durationModifier; // key: player count, val: seconds added

	public ChapterEventsData eventsData;
	public EventsTimeRange timeRange;

	// the time left for events once the start and end of the chapter are kept free
	public int Gap(int difficulty)
	{
		return chapterDuration[difficulty] - timeRange.start - timeRange.end;
	}
}
