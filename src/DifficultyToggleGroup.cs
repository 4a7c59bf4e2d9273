/*
 * Works as a toggle group: the stored difficulty selects its toggle at start, and only a toggle
 * that is on writes its difficulty back.
 */
using UnityEngine;

public class DifficultyToggleGroup: SCGenericToggleGroup {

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
