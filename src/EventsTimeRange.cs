/*
 * Start and end bounds that Chapter.Gap subtracts from the duration.
 */
using System;

[Serializable]
public class EventsTimeRange
{
	public int start;
	public int end;
}
