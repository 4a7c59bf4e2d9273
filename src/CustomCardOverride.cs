/*
 * Loads a fixed card and quantity into the sibling CardGraphic during Awake.
 */
using UnityEngine;

public class CustomCardOverride : MonoBehaviour
{
    public CardsDeckEnum overrideID;

    public int overriddenQuantity = 1;


    void Awake()
    {
        GetComponent<CardGraphic>().LoadData(overrideID, overriddenQuantity);
    }
}
