/*
 * Selects the toggle for the stored difficulty at start, and stores a new difficulty only when its
 * toggle is actually on.
 */
using UnityEngine;

public class DifficultyManager: MonoBehaviour{

    public const int EASY = 0;
    public const int MEDIUM = 1;
    public const int HARD = 2;

    public SCToggle[] diffToggles;

    void Start()
    {
        diffToggles[DataLayer.Instance.Difficulty].IsOn = true;
    }

    public void SetCurrentDifficulty(int diff)
    {
        if(diffToggles[diff].IsOn)
        DataLayer.Instance.Difficulty = diff;
    }
}
