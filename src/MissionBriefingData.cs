/*
 * Asset holding mission index, title, round count and per-difficulty duration tables keyed by
 * player count.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionBriefingData : ScriptableObject
{
	public int missionIndex;
	public string title;

	[SerializeField] 
	public Difficulty[] durations;
	
	[System.Serializable]
	public class Difficulty
	{
		public List<IntTuple> durations;
	}	
	
	public int roundsNum;

	public int GetDuration(int difficulty, int playerNum)
	{
		// An out-of-range difficulty or missing table yields 0.
		if (durations == null || durations.Length==0  || difficulty >= durations.Length)
		{
			return 0;
		}

		Difficulty difficultySettings = durations[difficulty];

		foreach (var pair in difficultySettings.durations)
		{
			if (pair.key == playerNum)
				return pair.val;
		}

		// With no matching player count, the first entry is the fallback; an empty list throws
		// here.
		return difficultySettings.durations[0].val;
	}
}
