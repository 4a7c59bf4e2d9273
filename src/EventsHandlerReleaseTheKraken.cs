/*
 * Kraken variant of the cluster sequence. With three players it pushes each event later in
 * proportion to its position. After the base preparation it gives each new-tentacle event and each
 * tentacle-change event a distinct CardinalDirections name as its parameters, which the base
 * showSuddenEvent uses to choose the Kraken prefab.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using System;
using System.Linq;

public class EventsHandlerReleaseTheKraken : EventsHandlerClusterSequence {

    private int playerNum;
    private int difficulty;

    public EventsHandlerReleaseTheKraken(int playerNum, int difficulty)
    {
        this.playerNum = playerNum;
        this.difficulty = difficulty;
    }

    override protected void eventsTimingReadyForInversion(SuddenEventOccurrence[] eventsReady) 
    {   
        if (playerNum == 3)
        {
            // Extra delay per position is 8 by default, 10 on EASY and 6 on HARD. At the default,
            // raw offsets 20, 30, 40 become 20, 38, 56, since event i gains 8*i.
            int gapToIntr = 8;
            if (difficulty == DifficultyManager.EASY)
            {
                gapToIntr = 10;
            } else if(difficulty == DifficultyManager.HARD)
            {
                gapToIntr = 6;
            }
            for (int i = 0; i < eventsReady.Length; i++)
            {
                Debug.Log("<b>KRAKEN</b> 3 player correction. Event " + i + " will occur at " + (eventsReady[i].occurrenceTime + gapToIntr * i) +" instead of " + eventsReady[i].occurrenceTime);
                eventsReady[i].occurrenceTime += gapToIntr * i;
            }
        }

    }

    override public void PrepareEvents(int eventsFullWindow, int eventsWindowOpening, EventsSequence suddenEventsData)
    {
        Debug.Log("KRAKEN events starts at : " + eventsWindowOpening);
        base.PrepareEvents(eventsFullWindow, eventsWindowOpening, suddenEventsData);

        // each destination can be used only once, threrefore need to remove it upon being set up
        List<string> freeDestinations = new List<string>(Enum.GetNames(typeof(CardinalDirections)));
        // The two event kinds draw from separate pools, so one direction can appear once as a new
        // tentacle and once as a change.
        List<string> freeTentacles = new List<string>(Enum.GetNames(typeof(CardinalDirections)));
        System.Random rgen = new System.Random();
        for (int i = 0; i < suddenEventsTiming.Length; i++)
        {
            // if the event is about creating a new tentacle in a free destination
            if (suddenEventsTiming[i].eventReference.eventId == EventId.KrakenNewTentacle)
            {                
                int randInd = rgen.Next(0, freeDestinations.Count);
                // This runs after base.PrepareEvents has converted the times, so only parameters
                // change here. The pick is removed, so no direction repeats within its kind.
                suddenEventsTiming[i].eventReference.parameters = freeDestinations[randInd];
                freeDestinations.RemoveAt(randInd);
            }
            // if the event is about a tentacle pointer changing direction
            else if (suddenEventsTiming[i].eventReference.eventId == EventId.KrakenTentacleChange)
            {
                int randInd = rgen.Next(0, freeTentacles.Count);
                suddenEventsTiming[i].eventReference.parameters = freeTentacles[randInd];
                freeTentacles.RemoveAt(randInd);
            }
            Debug.Log(string.Format("{0}. Sudden <b>KRAKEN</b> event {1}({2}) will occur at {3}", i, suddenEventsTiming[i].eventReference.eventId, suddenEventsTiming[i].eventReference.parameters, suddenEventsTiming[i].occurrenceTime));
        }
    }
}
