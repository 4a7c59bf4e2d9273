/*
 * Siege variant of the cluster sequence. With three players it replaces the raw times with a fixed
 * spacing before they are converted to counter values.
 */
using UnityEngine;

public class EventsHandlerTheSiege : EventsHandlerClusterSequence {
    private int playerNum;
    private int difficulty;

    public EventsHandlerTheSiege(int playerNum, int difficulty)
    {
        this.playerNum = playerNum;
        this.difficulty = difficulty;
    }

    override protected void eventsTimingReadyForInversion(SuddenEventOccurrence[] eventsReady) 
    {   
        if (playerNum == 3)
        {
            // 65 - presumbaly laod is gradual, therefore in our cluster timing all loads are displayed as one
            int gapToIntr = 65;
            if (difficulty == DifficultyManager.EASY)
            {
                gapToIntr = 70;
            } else if(difficulty == DifficultyManager.HARD)
            {
                gapToIntr = 58;
            }
            for (int i = 0; i < eventsReady.Length; i++)
            {
                Debug.Log("<b>THE SIEGE</b> 3 player correction. Event " + i + " will occur at " + (gapToIntr * (i+1)) +" instead of " + eventsReady[i].occurrenceTime);
                // Slot i gets gapToIntr*(i+1), where gapToIntr is 65 by default, 70 on EASY and 58
                // on HARD. On HARD this gives 58, 116, 174 regardless of the cluster times.
                eventsReady[i].occurrenceTime = gapToIntr * (i + 1);
            }
        }
    }
}
