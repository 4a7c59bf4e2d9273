/*
 * Spreads totalCount events over the window in order. Each time is drawn from a range that starts
 * after the previous event plus minimumGap and leaves room for the events still to come. Each type
 * is picked by a weighted roll that removes the chosen type from the pool. Times and events live
 * in an EventsTimeline whose accessors ignore out-of-range positions. PrepareEvents fills the
 * timeline and converts it to counter values, and DisplayEvents shows each event in order on a
 * match.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventsHandlerRegularExclusive : IMissionEventsHandler {
        
    private EventsTimeline timeline;

    private struct SuddenEventOccurrence
    {
        public int occurrenceTime;
        public EventsSequence.SuddenEvent eventReference;
    }

    private int nextSuddenEvent = 0;

    // helper structure
    private struct ExclusiveEvent
    {
        /// <summary>
        /// The weight comes from eventValue. The index points back into suddenEventsData.events,
        /// because pool positions shift as entries are removed.
        /// </summary>
        public int probability;
        public int index;

        public ExclusiveEvent(int index, int probability)
        {
            this.probability = probability;
            this.index = index;
        }
    }

    // private inner timeline class 
    private class EventsTimeline
    {
        public SuddenEventOccurrence[] occurrences;

        public EventsTimeline(int eventCount)
        {
            occurrences = new SuddenEventOccurrence[eventCount];            
        }

        public int Length { get { return occurrences.Length; } }

        /// <summary>
        /// Reads return a copy with occurrenceTime -1 when the key is out of range, and
        /// out-of-range writes are ignored. The element is a struct, so a field can't be set
        /// through this indexer, which is why UpdateEventOccurrenceTime and SetSuddenEvent exist.
        /// </summary>
        public SuddenEventOccurrence this[int key]
        {            
            get
            {
                if (occurrences != null)
                {
                    if (key >= 0 && key < occurrences.Length)
                    {
                        return occurrences[key];
                    }                    
                }
                return new SuddenEventOccurrence() { occurrenceTime = -1 }; 
            }            
            set
            {
                if (occurrences != null)
                {
                    if (key >= 0 && key < occurrences.Length)
                    {
                        occurrences[key] = value;
                    }
                }
            }
        }

        public void UpdateEventOccurrenceTime(int eventTimelinePos, int occurrenceTime)
        {
            if (occurrences != null)
            {
                if (eventTimelinePos >= 0 && eventTimelinePos < occurrences.Length)
                {
                    occurrences[eventTimelinePos].occurrenceTime = occurrenceTime;
                }
            }
        }

        public void SetSuddenEvent(int eventTimelinePos, EventsSequence.SuddenEvent suddenEvent)
        {
            if (occurrences != null)
            {
                if (eventTimelinePos >= 0 && eventTimelinePos < occurrences.Length)
                {
                    occurrences[eventTimelinePos].eventReference = suddenEvent;
                }
            }
        }
    }

    private SuddenEventBasicScreen suddenEventScreen;

    public void PrepareEvents(int eventsFullWindow, int eventsWindowOpening, EventsSequence suddenEventsData)
    {
        System.Random random = new System.Random();

        timeline = new EventsTimeline(suddenEventsData.totalCount);

        int gapUsedBetweenEvents = timeline.Length > 1 ? suddenEventsData.minimumGap : 0;

        // Window left once the gaps between all events are taken out, for example 120 - 10*2 = 100
        // for 3 events and gap 10.
        int activeWindow = eventsFullWindow - gapUsedBetweenEvents * (timeline.Length - 1);

        int optimalDelta = eventsFullWindow / (timeline.Length + 1);

        Debug.Log("events window size " + eventsFullWindow);
        Debug.Log("events active Window size " + activeWindow);
        Debug.Log("occurrenceDelta " + optimalDelta);

        // events probability initialization
        List<ExclusiveEvent> availableEvents = new List<ExclusiveEvent>(suddenEventsData.events.Length);
        // Reading events[0] first requires at least one event.
        availableEvents.Add(new ExclusiveEvent(0, suddenEventsData.events[0].eventValue));
        for (int i = 1; i < suddenEventsData.events.Length; i++)
        {
            availableEvents.Add(new ExclusiveEvent(i, suddenEventsData.events[i].eventValue));
        }

        // events assignment with exclusion logic
        int eventsPoolMaxProbability = 100;
        for (int i = 0; i < timeline.Length; i++)
        {
            int optimalPoint = optimalDelta + i * optimalDelta;

            int randomAreaMin = optimalPoint - optimalDelta;            
            if (i > 0)
                // make sure that new rand area start is clear of previous occurrence time, 
                // even if it means closer to the optimal point than what should be
                randomAreaMin = Mathf.Max(timeline[i-1].occurrenceTime + gapUsedBetweenEvents, randomAreaMin);

            // The upper bound keeps one gap per later event in reserve, so the remaining events
            // still fit before the window's end.
            int randomAreaMax = eventsFullWindow - gapUsedBetweenEvents * (timeline.Length - 1 - i);

            int nextOptimalPoint = optimalPoint + optimalDelta;
            nextOptimalPoint = Mathf.Min(randomAreaMax, nextOptimalPoint);

            int randomArea = nextOptimalPoint - randomAreaMin;              // the max window for possible timing such that clusters are equidistant, as ideal
            if (gapUsedBetweenEvents > optimalDelta)                        // however, if the window set by the game designers is smaller, we should respect it
                randomArea = Mathf.Min(activeWindow / timeline.Length, randomArea);

            // Trace with window 120, 3 events and gap 10 (delta 30). Event 0 draws from 0..59, say
            // 50. Event 1 draws from 60..89, say 70. Event 2 draws from max(80, 60) = 80 up to
            // 119.
            int timingForPos = randomAreaMin + random.Next(randomArea); ;

            Debug.Log(string.Format("Event {0} | optimal point {1} | Window [{2},{3}] | Timing {4}", i, optimalPoint, randomAreaMin, randomAreaMin + randomArea, timingForPos));

            // event type assignment (excluding previously used types)
            EventsSequence.SuddenEvent eventForTiming = null;

            int eventRoll = random.Next(101);
            int accumulatedProb = 0;
            int okFLag = 0;
            for (int j=0;j< availableEvents.Count; j++)
            {
                accumulatedProb += availableEvents[j].probability;
                // The threshold scales the running sums so the weights still in the pool add up to
                // 100. With weights 50, 30, 20 and roll 60, event 1 is taken. The pool then sums
                // to 70, and a roll of 80 against thresholds 71.4 and 100 takes event 2.
                if (eventRoll <= ((100f / eventsPoolMaxProbability) * accumulatedProb) && okFLag == 0)
                {
                    // okFLag limits each slot to one pick. The loop keeps running, so
                    // accumulatedProb ends as the sum of the weights left in the pool.
                    okFLag = 1;
                    eventForTiming = suddenEventsData.events[availableEvents[j].index];
                    // Taking the chosen weight back out and stepping j back keeps the sum limited
                    // to the remaining entries and avoids skipping the entry that shifts into
                    // position j.
                    accumulatedProb -= availableEvents[j].probability;
                    availableEvents.RemoveAt(j);
                    j--;
                }
            }
            // since we decreased probability of available pool, we need to account for it in max probability roll for the remaining events, if any
            eventsPoolMaxProbability = accumulatedProb;

            timeline[i] = new SuddenEventOccurrence() { occurrenceTime = timingForPos, eventReference = eventForTiming };
        }

        for (int i = 0; i < timeline.Length; i++)
        {
            // The time is written through UpdateEventOccurrenceTime because the indexer returns a
            // copy.
            timeline.UpdateEventOccurrenceTime(i, eventsWindowOpening - timeline[i].occurrenceTime);
            Debug.Log(string.Format("Sudden event {0}({1}) will occur at {2}", timeline[i].eventReference.eventId, timeline[i].eventReference.parameters, timeline[i].occurrenceTime));
        }
    }

    public bool HasMoreEvents()
    {
        return nextSuddenEvent < timeline.Length;
    }

    public int NextEventTiming()
    {
        // Past the last event this returns -1 from the indexer instead of throwing.
        return timeline[nextSuddenEvent].occurrenceTime;
    }

    public bool DisplayEvents(int currentCount, ABTimerScreen eventParent)
    {
        if (timeline != null && nextSuddenEvent < timeline.Length)
        {
            if (currentCount == timeline[nextSuddenEvent].occurrenceTime)
            {                
                showSuddenEvent(timeline[nextSuddenEvent], eventParent);
                nextSuddenEvent++;
            }                        
        }
        return false;
    }

    private void showSuddenEvent(SuddenEventOccurrence occurrence, ABTimerScreen eventParent)
    {
        suddenEventScreen = GameObject.Instantiate<SuddenEventBasicScreen>(Resources.Load<SuddenEventBasicScreen>("SuddenEvents/" + occurrence.eventReference.eventId));
        suddenEventScreen.Initialize(occurrence.eventReference.parameters, eventParent);
        eventParent.DisplayEventScreen(suddenEventScreen.GetComponent<RectTransform>());
    }
}
