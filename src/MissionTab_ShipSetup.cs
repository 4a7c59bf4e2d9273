/*
 * Ship setup tab. PopulateUI sets the starting speed and life icons, loads the seven ship module
 * graphics, and counts the starting damage per module into damage. OnIsShown then reveals those
 * counts one by one with random delays, so PopulateUI must have filled damage first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class MissionTab_ShipSetup : ABMissionScreen
{
    public ShipGraphic[] PopupReference;
    public TextMeshProUGUI startingSpeedLabel;
    public TextMeshProUGUI lifePointsLabel;
    public Image[] lifePointsIcons;

    /// <summary>
    /// Damage counts are indexed by the int value of ShipModules, so that enum's order must match
    /// the order of this array.
    /// </summary>
    [Tooltip("Hull, Cannon_left, Cannon_right, Sail, Recharge, Lookout, Helm")]
    public ShipDamageDescriptionGraphic[] damageGraphics;

    public RectTransform damageDescriptionRef;
    public RectTransform damageDescriptionsContentArea;


    public int StartingSpeed
    {
        set
        {
            if (startingSpeedLabel != null)
            {
                startingSpeedLabel.text = value.ToString();
            }
        }
    }

    public int LifePoints
    {
        set
        {
            // Only turns icons on, capped at the icon count; icons past value are left as they
            // were.
            for (int i = 0; i < Mathf.Min(value, lifePointsIcons.Length); i++)
            {
                lifePointsIcons[i].gameObject.SetActive(true);
            }
        }
    }

    int[] damage;

    protected override void PopulateUI()
    {
        int diff = DataLayer.Instance.Difficulty;

        StartingSpeed = MissionData.shipKnots[diff];
        LifePoints = MissionData.lifePoints[diff];


        //damage badges

        MissionStartingDamage missionDamage = MissionData.damages[diff];
        int[] compactDamage = new int[damageGraphics.Length];


        //fill preparation
        PopupReference[0].LoadData(CardsDeckEnum.Ship_LeftCannon, -1);
        PopupReference[1].LoadData(CardsDeckEnum.Ship_Hull, -1);
        PopupReference[2].LoadData(CardsDeckEnum.Ship_Sail, -1);
        PopupReference[3].LoadData(CardsDeckEnum.Ship_Recharge, -1);
        PopupReference[4].LoadData(CardsDeckEnum.Ship_RightCannon, -1);
        PopupReference[5].LoadData(CardsDeckEnum.Ship_Lookout, -1);
        PopupReference[6].LoadData(CardsDeckEnum.Ship_Helm, -1);

        foreach (ShipModules item in missionDamage.damage)
        {
            // Repeated modules add up, e.g. [Hull, Hull, Sail] gives 2 at Hull's index and 1 at
            // Sail's.
            compactDamage[(int)item]++;
        }

        damage = compactDamage;
    }


    public override void OnIsShown()
    {
        StartCoroutine(displayDamage());
    }


    IEnumerator displayDamage()
    {
        //clean up
        for (int i = 0; i < damageGraphics.Length; i++)
        {
            // Every count is zeroed first, so each show starts again from empty.
            damageGraphics[i].Quantity = 0;
        }

        //delayed def display deck
        for (int i = 0; i < damageGraphics.Length; i++)
        {
            if(damage[i] > 0)
            {
                damageGraphics[i].Quantity = damage[i];
                // The wait happens only after modules that have damage, lasting a random 0.06 to
                // 0.25 seconds.
                yield return new WaitForSeconds(UnityEngine.Random.Range(0.06f, 0.25f));
            }
        }
    }   
}
