/*
 * Places events at evenly spaced times, one every minimumGap. Events whose eventValue is 100 stay
 * at their own position, and the others are shuffled among the slots after the most recent such
 * event. PrepareEvents fills the slots and converts them to counter values, and DisplayEvents then
 * shows each one in order when the counter matches its value.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class EventsHandlerFixedRegular : IMissionEventsHandler {

    private SuddenEventOccurrence[] suddenEventsTiming;

    private struct SuddenEventOccurrence{
        public int occurrenceTime;
        public EventsSequence.SuddenEvent eventReference;
    }

    private int nextSuddenEvent = 0;

    private SuddenEventBasicScreen suddenEventScreen;

    public void PrepareEvents(int eventsFullWindow, int eventsWindowOpening, EventsSequence suddenEventsData){        
        // The slot count is how many gaps fit in the window, capped by the number of events. For
        // example, window 100, gap 30 and 5 events give 3 slots.
        suddenEventsTiming = new SuddenEventOccurrence[Mathf.Min(eventsFullWindow/suddenEventsData.minimumGap, suddenEventsData.events.Length)];

        List<EventsSequence.SuddenEvent> randomEvents = new List<EventsSequence.SuddenEvent>();

        System.Random rgen = new System.Random();
        int eventTime = 0;

        int lastNull = -1;

        for(int i=0;i<suddenEventsTiming.Length;i++){
            if(suddenEventsData.events[i].eventValue == 100){
                randomEvents.Add(suddenEventsData.events[i].Duplicate());
                lastNull = i;
            }else{
                // Next(lastNull, i) returns lastNull up to i-1, so the insert index runs from just
                // after the last 100-valued event up to i, which is the list's end. Earlier
                // entries, including every 100-valued one, keep their index.
                int randomPos = rgen.Next(lastNull,i)+1;
                randomEvents.Insert(randomPos, suddenEventsData.events[i].Duplicate());
            }
        }

        for(int i=0;i<suddenEventsTiming.Length;i++){
            suddenEventsTiming[i] = new SuddenEventOccurrence();
            eventTime+=suddenEventsData.minimumGap;
            // Slot i gets (i+1)*minimumGap, for example 30, 60 and 90 for a gap of 30.
            suddenEventsTiming[i].occurrenceTime = eventTime;
            suddenEventsTiming[i].eventReference = randomEvents[i];

        }

        for(int i=0;i<suddenEventsTiming.Length;i++){
            suddenEventsTiming[i].occurrenceTime = eventsWindowOpening - suddenEventsTiming[i].occurrenceTime;            
        }
    }

    public bool HasMoreEvents(){
        return nextSuddenEvent < suddenEventsTiming.Length;
    }

    public int NextEventTiming()
    {
        return suddenEventsTiming[nextSuddenEvent].occurrenceTime;
    }

    public bool DisplayEvents(int currentCount, ABTimerScreen eventParent)
    {
        if (suddenEventsTiming != null && nextSuddenEvent < suddenEventsTiming.Length)
        {
            if (currentCount == suddenEventsTiming[nextSuddenEvent].occurrenceTime)
            {
                showSuddenEvent(suddenEventsTiming[nextSuddenEvent], eventParent);
                nextSuddenEvent++;
            }                        
        }
        return false;
    }

    private void showSuddenEvent(SuddenEventOccurrence occurrence, ABTimerScreen eventParent){
        suddenEventScreen = GameObject.Instantiate<SuddenEventBasicScreen>(Resources.Load<SuddenEventBasicScreen>("SuddenEvents/" + occurrence.eventReference.eventId));
        suddenEventScreen.Initialize(occurrence.eventReference.parameters, eventParent);
        eventParent.DisplayEventScreen(suddenEventScreen.GetComponent<RectTransform>());
    }
}
