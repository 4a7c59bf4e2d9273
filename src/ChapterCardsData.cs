/*
 * Serialized asset that holds one list of card ids with quantities for each entry in the
 * difficulty array.
 */
using System;
using UnityEngine;

public class ChapterCardsData : ScriptableObject
{
    [Serializable]
    public class Card
    {
        public CardsDeckEnum cardId;
        public int quantity;
    }

    [Serializable]
    public class DifficultyCards
    {
        public Card[] cardsList;
    }

    public DifficultyCards[] difficulty;
}
