/*
 * Serializable chapter data: card and surroundings setup, rules, end conditions and event timing.
 * GetModifiedDuration adjusts the base duration by player count, and Gap subtracts both
 * event-range bounds from it.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class CardConfiguration
{
	public int quantity;
	public CardsDeckEnum cardId;
}

[Serializable]
public class CardinalConfiguration
{
	public CardinalDirections position;
	public CardsDeckEnum cardId;
	public int quantity;
}

[Serializable]
public class Chapter
{
	public int chapterDuration;
	
	[UnityEngine.SerializeField] 
	public List<IntTuple> durationPlayerCountModifier;
	
	public string[] additionalRules;
	public string[] endConditions;
	public CardConfiguration[] cards;
	public CardinalConfiguration[] surroundings;
	public EventsTimeRange eventsTimeRange;
	public EventsSequence events;
	public bool hasCustomTab;

	public int Gap(int playerNum)
	{
		// With duration 20, end 15 and start 3, the result is 20 - 15 - 3 = 2.
		return GetModifiedDuration(playerNum) - eventsTimeRange.end - eventsTimeRange.start;
	}

	public int GetModifiedDuration(int playerNum)
	{
		if (durationPlayerCountModifier == null || durationPlayerCountModifier.Count == 0)
		{
			return chapterDuration;
		}
		
		// The first entry whose key matches adds its val, so duration 10 with entry (4, -2) gives
		// 8 for four players.
		foreach (var durationEntry in durationPlayerCountModifier)
		{
			if (durationEntry.key == playerNum)
			{
				return chapterDuration + durationEntry.val;
			}
		}
	
		return chapterDuration;
	}
}
