/*
 * Builds a timeline of sudden events that keeps each event's own time but fills that time with a
 * random event from the same cluster. It then hands the events out one at a time as a counter
 * reaches each time. PrepareEvents must run first: it fills suddenEventsTiming, lets a subclass
 * adjust the raw times through eventsTimingReadyForInversion, and then turns every time into a
 * counter value. DisplayEvents is then called with each counter value and shows the next slot's
 * screen on a match.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventsHandlerClusterSequence : IMissionEventsHandler
{
    protected SuddenEventOccurrence[] suddenEventsTiming;

    protected struct SuddenEventOccurrence
    {
        public int occurrenceTime;
        public EventsSequence.SuddenEvent eventReference;
    }

    /// <summary>
    /// Index of the next slot to show; it only moves forward, so slots fire strictly in array
    /// order.
    /// </summary>
    private int nextSuddenEvent = 0;

    private SuddenEventBasicScreen suddenEventScreen;

    // return the cluster index as an integer, 0 if no cluster was defined
    private int getClusterIndexFromParams(string prms)
    {
        int ret = 0;         // if there's no cluster, or invalid index, use the first one
        if (int.TryParse(prms, out ret)) return ret;
        return ret;
    }

    public virtual void PrepareEvents(int eventsFullWindow, int eventsWindowOpening, EventsSequence suddenEventsData)
    {          
        Debug.Log("EventsHandlerClusterSequence events starts at : " + eventsWindowOpening);        

        // The slot count is the smaller of totalCount and the number of defined events, so every
        // slot i has an events[i] to take its time and cluster from.
        suddenEventsTiming = new SuddenEventOccurrence[Mathf.Min(suddenEventsData.totalCount, suddenEventsData.events.Length)];

        // make clusters
        Dictionary<int, List<EventsSequence.SuddenEvent>> clusters = new Dictionary<int, List<EventsSequence.SuddenEvent>>(); // full prepared events paired with cluster index
        for (int i = 0; i < suddenEventsData.events.Length; i++)
        {            
            int clusterInd = getClusterIndexFromParams(suddenEventsData.events[i].parameters);

            List<EventsSequence.SuddenEvent> updatedCluster = null;
            if (clusters.TryGetValue(clusterInd, out updatedCluster))
            {
                updatedCluster.Add(suddenEventsData.events[i].Duplicate());               
            }
            else
            {
                updatedCluster = new List<EventsSequence.SuddenEvent>();
                updatedCluster.Add(suddenEventsData.events[i].Duplicate());                
                clusters.Add(clusterInd, updatedCluster);
            }
        }

        System.Random rgen = new System.Random();
        for (int i = 0; i < suddenEventsTiming.Length; i++)
        {
            suddenEventsTiming[i] = new SuddenEventOccurrence();

            suddenEventsTiming[i].occurrenceTime = suddenEventsData.events[i].eventValue;

            int key = getClusterIndexFromParams(suddenEventsData.events[i].parameters);
            List<EventsSequence.SuddenEvent> clusterRef = clusters[key];
            // Slots are filled by drawing without replacement: slot i keeps the time of events[i]
            // but gets a random member of that event's cluster, and the pick is removed. Each
            // cluster list holds one entry per event in it, and there are never more slots than
            // events, so a list is never empty when it is drawn from.
            int randInd = rgen.Next(0, clusterRef.Count);
            suddenEventsTiming[i].eventReference = clusterRef[randInd];
            clusterRef.RemoveAt(randInd);           
        }        

        // Times are still raw eventValue offsets here, so subclass adjustments act on those
        // offsets.
        eventsTimingReadyForInversion(suddenEventsTiming);

        for (int i = 0; i < suddenEventsTiming.Length; i++)
        {
            // Converts an offset into the counter value at which the event fires. For example,
            // opening 300 and offset 40 give 260.
            suddenEventsTiming[i].occurrenceTime = eventsWindowOpening - suddenEventsTiming[i].occurrenceTime;      
            Debug.Log(string.Format("Sudden <b>CLUSTERED</b> event {0}({1}) will occur at {2}", suddenEventsTiming[i].eventReference.eventId, suddenEventsTiming[i].eventReference.parameters, suddenEventsTiming[i].occurrenceTime));
        }
    }

    protected virtual void eventsTimingReadyForInversion(SuddenEventOccurrence[] eventsReady)
    {

    }

    public bool HasMoreEvents()
    {        
        return nextSuddenEvent < suddenEventsTiming.Length;
    }

    public int NextEventTiming()
    {       
        // Valid only while HasMoreEvents is true; past the last slot the array index throws.
        return suddenEventsTiming[nextSuddenEvent].occurrenceTime;
    }

    public bool DisplayEvents(int currentCount, ABTimerScreen eventParent)
    {
        if (suddenEventsTiming != null && nextSuddenEvent < suddenEventsTiming.Length)
        {
            // A slot is shown only when currentCount equals its value exactly, and later slots
            // wait behind it. The method returns false in every case.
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
        // prefab takes in consideration also the parameters
        if (occurrence.eventReference.eventId == EventId.KrakenNewTentacle || occurrence.eventReference.eventId == EventId.KrakenTentacleChange)
        {
            suddenEventScreen = GameObject.Instantiate<SuddenEventBasicScreen>(DataLayer.GraphicResources.GetPrefabRef_SuddenEvent(occurrence.eventReference.eventId, occurrence.eventReference.parameters));
        }
        else
            suddenEventScreen = GameObject.Instantiate<SuddenEventBasicScreen>(DataLayer.GraphicResources.GetPrefabRef_SuddenEvent(occurrence.eventReference.eventId));
        suddenEventScreen.Initialize(occurrence.eventReference.parameters, eventParent);
        eventParent.DisplayEventScreen(suddenEventScreen.GetComponent<RectTransform>());
    }    
}
