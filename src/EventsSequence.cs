/*
 * Serializable list of sudden events with total count, minimum gap and a handling mode selecting
 * regular or mission-specific behaviour.
 */
using System;
using UnityEngine;

[Serializable]
public class EventsSequence
{
	public int totalCount;
	public int minimumGap;
	[SerializeField]
	public SuddenEvent[] events;
	public Handling handling;

	public EventsSequence()
	{
		// Starts as an empty array, so Length reads work before any events are assigned.
		events = new SuddenEvent[0];
	}
	
	[Serializable]
	public class SuddenEvent
	{
		public int eventValue;
		public EventId eventId;
		public string parameters;

		public EventsSequence.SuddenEvent Duplicate()
		{		
			// parameters must be non-null, because Clone is called on it.
			return new EventsSequence.SuddenEvent() 
			{
				eventValue = eventValue,
				eventId = eventId,
				parameters = (string)parameters.Clone()
			};
		}
	}
	
	public enum Handling
	{
		Regular,
		RegularFixedOccurrence,
		//mission8
		Mission_8_ReleaseTheKraken,
		//mission9
		Mission_9_KingOfKings,
		//mission10
		Mission_10_DungeonSiege,
	}
}
