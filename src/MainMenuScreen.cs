/*
 * Main menu that opens a mission briefing popup and records the player count. When any button on
 * the briefing is pressed, it starts the mission in the session and loads the gameplay scene after
 * a two-second wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;


public class MainMenuScreen : BasicUIScreen
{
    public enum MissionIds
    {
        m0_skull_island = 0,
        m1_loot = 1
    }


    public LazySection[] missions;
    public Toggle[] nPlayersToggles;



    // Use this for initialization
    void Start()
    {

    }

    public override void InitializeSection(params GameObject[] initializationData)
    {

    }

    public void OpenMissionBriefing(int missionId)
    {
        MissionBriefingPopup missionBrief = DataLayer.GraphicResources.InstantiateBriefPopup(stackManager.stackRect, missionId);

        // The button index is ignored, so any button on the popup starts the mission; each call
        // subscribes a handler to a newly created popup.
        missionBrief.ButtonPressed += (int bIndex) =>
        {
            DataLayer.Session.StartMission(missionId);
            StartCoroutine(loadGameplay(missionId, missionBrief));
        };
    }

    public void SetPlayersNumber(int nPlayer)
    {
        DataLayer.Instance.PlayerCount = nPlayer;
    }

    IEnumerator loadGameplay(int mission, MissionBriefingPopup popup)
    {
        // The mission is already started in the session before this wait, so only the scene load
        // is delayed.
        yield return new WaitForSeconds(2f);
        SceneManager.LoadScene((int)ABScenes.Gameplay);
    }


}
