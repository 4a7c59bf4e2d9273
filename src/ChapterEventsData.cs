/*
 * Serialized settings for a chapter's sudden events: counts, modifiers per difficulty, a minimum
 * gap, and entries that each name a probability, prefab and parameters.
 */
using System;
using UnityEngine;

public class ChapterEventsData : ScriptableObject
{
	[Serializable]
	public class SuddenEvent
	{
		public int probability;
		public string relatedPrefabName;
		public string parameters;
	}

	public bool fixedOccurence;
	public int totalCount;
	public int[] countDifficultyModifier;
	public int minimumGap;
	public SuddenEvent[] suddenEvents;
}
