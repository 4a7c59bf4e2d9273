/*
 * Spreads totalCount events across the window around evenly spaced points, jittering each time at
 * random while keeping at least minimumGap after the previous one. Each event's type is picked by
 * a weighted roll, and the same type can repeat. PrepareEvents fills the slots and converts times
 * to counter values, and DisplayEvents shows each one in order when the counter matches.
 */
using UnityEngine;

public class EventsHandlerRegular : IMissionEventsHandler
{

    private SuddenEventOccurrence[] suddenEventsTiming;

    private struct SuddenEventOccurrence
    {
        public int occurrenceTime;
        public EventsSequence.SuddenEvent eventReference;
    }

    private int nextSuddenEvent = 0;

    private SuddenEventBasicScreen suddenEventScreen;

    public void PrepareEvents(int eventsFullWindow, int eventsWindowOpening, EventsSequence suddenEventsData)
    {
        System.Random random = new System.Random();

        suddenEventsTiming = new SuddenEventOccurrence[suddenEventsData.totalCount];

        // With a single event there is no neighbour to keep apart from, so no gap is applied.
        int gapUsedBetweenEvents = suddenEventsTiming.Length > 1 ? suddenEventsData.minimumGap : 0;

        int optimalDelta = eventsFullWindow / (suddenEventsTiming.Length + 1);
        Debug.Log("chapterDifficultyData.gap " + eventsFullWindow);
        Debug.Log("occurrenceDelta " + optimalDelta);

        // Running sums of eventValue. Reading events[0] requires at least one event.
        int[] probWeights = new int[suddenEventsData.events.Length];

        probWeights[0] = suddenEventsData.events[0].eventValue;
        for (int i = 1; i < probWeights.Length; i++)
        {
            probWeights[i] = probWeights[i - 1] + suddenEventsData.events[i].eventValue;
        }
        for (int i = 0; i < suddenEventsTiming.Length; i++)
        {
            suddenEventsTiming[i] = new SuddenEventOccurrence();

            int randomWindow = (optimalDelta * 2) - gapUsedBetweenEvents;            
            int optimalPoint = (i * optimalDelta) + randomWindow/2;      // first event could end up happening at index 0, because overlap is only in positive (after) optimal point, vs. i*optimalDelta

            if (i != 0)
                optimalPoint = Mathf.Max(suddenEventsTiming[i - 1].occurrenceTime+gapUsedBetweenEvents+randomWindow/2, optimalPoint);

            int overlapCorrection = 0;
            if (i != 0 && suddenEventsTiming[i - 1].occurrenceTime > optimalPoint - randomWindow/2)
            {
                overlapCorrection = suddenEventsTiming[i - 1].occurrenceTime - i * optimalDelta - gapUsedBetweenEvents;
                randomWindow-= overlapCorrection + gapUsedBetweenEvents;
            }


            Debug.Log("optimalPoint " + optimalPoint);
            Debug.Log("eventWindow " + randomWindow);
            Debug.Log("overlap " + overlapCorrection);          

            // Next(randomWindow) gives 0 to randomWindow-1, so the offset runs from
            // -(randomWindow/2 - overlapCorrection) to just under randomWindow/2. A negative
            // randomWindow makes Next throw.
            int timing = random.Next(randomWindow) - (randomWindow / 2 - overlapCorrection);
            Debug.Log("timing " + timing);

            suddenEventsTiming[i].occurrenceTime = optimalPoint + timing;

            int roll = random.Next(101);

            for (int j = 0; j < probWeights.Length; j++)
            {
                // The roll of 0..100 is checked against the running sums, so eventValue acts as a
                // percentage. Weights 30 and 70 give event 0 for rolls 0..30 and event 1 for rolls
                // 31..100.
                if (roll <= probWeights[j])
                {
                    suddenEventsTiming[i].eventReference = suddenEventsData.events[j];
                    break;
                }
            }
        }

        for (int i = 0; i < suddenEventsTiming.Length; i++)
        {
            suddenEventsTiming[i].occurrenceTime = eventsWindowOpening - suddenEventsTiming[i].occurrenceTime;
            Debug.Log(string.Format("Sudden event {0}({1}) will occur at {2}", suddenEventsTiming[i].eventReference.eventId, suddenEventsTiming[i].eventReference.parameters, suddenEventsTiming[i].occurrenceTime));
        }
    }

    public bool HasMoreEvents()
    {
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

    private void showSuddenEvent(SuddenEventOccurrence occurrence, ABTimerScreen eventParent)
    {
        suddenEventScreen = GameObject.Instantiate<SuddenEventBasicScreen>(Resources.Load<SuddenEventBasicScreen>("SuddenEvents/" + occurrence.eventReference.eventId));
        suddenEventScreen.Initialize(occurrence.eventReference.parameters, eventParent);
        eventParent.DisplayEventScreen(suddenEventScreen.GetComponent<RectTransform>());
    }
}
