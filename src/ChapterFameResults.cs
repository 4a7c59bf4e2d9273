/*
 * Asset holding one FameThresholds entry per difficulty value.
 */
using UnityEngine;

public class ChapterFameResults : ScriptableObject
{
    public FameThresholds[] difficultyValues;
}
