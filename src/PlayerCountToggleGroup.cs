/*
 * Toggles are indexed by player count minus two, so two players maps to the first toggle; only
 * toggles that are on store a count.
 */
using UnityEngine;

public class PlayerCountToggleGroup: SCGenericToggleGroup {

    public SCToggle[] groupToggles;

    void Start()
    {
        groupToggles[DataLayer.Instance.PlayerCount-2].IsOn = true;
    }

    public void SetCurrentPlayerCount(int pCount)
    {
        if(groupToggles[pCount-2].IsOn)
            DataLayer.Instance.PlayerCount = pCount;
    }
}
