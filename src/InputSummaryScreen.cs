/*
 * Builds one input slot per configured entry when the section initializes, then on leaving adds up
 * each slot's value times its multiplier and hands the total to the next screen if it is a results
 * screen. Slots are added in the same order as inputs, so index i refers to the same entry in
 * both; OnWillDisappear depends on that order and on InitializeSection having run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class InputSummaryScreen : BasicUIScreen
{

    [System.Serializable]
    public class InputSlotConfiguration
    {
        public string description;
        public int step;
        public int defValue;
        public InputSlot.InputBounds valueBounds;
        public int scoreMultiplayer;
    }


    public RectTransform inputSlotRef;
    public RectTransform inputsList;

    public InputSlotConfiguration[] inputs;

    List<InputSlot> slots;

    public override void InitializeSection(params GameObject[] initializationData)
    {

        //1. creo gli slot
        slots = new List<InputSlot>(inputs.Length);

        for (int i = 0; i < inputs.Length; i++)
        {
            RectTransform newSlotGraph = Instantiate(inputSlotRef);
            newSlotGraph.transform.position = Vector3.zero;
            newSlotGraph.SetParent(inputsList);
            newSlotGraph.localScale = Vector3.one;

            InputSlot si = newSlotGraph.GetComponent<InputSlot>();

            si.InputDescription = inputs[i].description;
            si.inputBounds = inputs[i].valueBounds;
            si.inputStep = inputs[i].step;
            // The slot starts at its lower bound rather than at defValue, which is stored
            // separately as inputDefault.
            si.InputValue = inputs[i].valueBounds.min; //incentivo
            si.inputDefault = inputs[i].defValue;
            slots.Add(si);
        }
    }




    public override void OnWillDisappear(LazySection next)
    {

        int calcScore = 0;
        for (int i = 0; i < inputs.Length; i++)
        {
            // Example: a slot value of 3 with a multiplier of 10 adds 30 to the score.
            calcScore += slots[i].InputValue * inputs[i].scoreMultiplayer;
        }

        // This is an exact type match, so a subclass of MissionCompletedResultsScreen would not
        // receive the score.
        if (next.GetType() == typeof(MissionCompletedResultsScreen))
        {
            (next as MissionCompletedResultsScreen).FinalScore = calcScore;
        }
    }
}
