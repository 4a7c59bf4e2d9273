/*
 * Prototype menu that pushes a mission screen by index and stores the chosen player count.
 */
using UnityEngine;
using UnityEngine.UI;

public class Prototype_MenuScreen : BasicUIScreen
{
    public LazySection[] missions;
    public Toggle[] nPlayersToggles;

    // Use this for initialization
    void Start ()
    {
        // Toggle 0 is selected for two players and toggle 1 for any other count.
        nPlayersToggles[DataLayer.Instance.PlayerCount == 2 ? 0 : 1].isOn = true;

    }

    public override void InitializeSection(params GameObject[] initializationData)
    {

    }

    public void PlayMission(int missionId)
    {
        // missionId indexes missions directly, so it must be within the array's range.
        stackManager.InstantiateAndPushPage(missions[missionId]);

    }

    public void SetPlayersNumber(int nPlayer)
    {
        DataLayer.Instance.PlayerCount = nPlayer;
    }
}
