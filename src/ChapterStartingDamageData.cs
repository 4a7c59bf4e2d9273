/*
 * Asset that lists starting damage strings, plus arrays of extra strings in difficultyModifiers.
 */
using System;
using UnityEngine;

public class ChapterStartingDamageData : ScriptableObject
{
    [Serializable]
    public class DifficultyModifier
    {
        public string[] additions;
    }

    public string[] startingDamages;
    public DifficultyModifier[] difficultyModifiers;
}
