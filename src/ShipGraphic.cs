/*
 * Loads card data through the base class, then makes the child button call the card's info
 * callback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ShipGraphic : CardGraphic {
    public override void LoadData (CardsDeckEnum cardId, int cardQuantity) {
        base.LoadData(cardId, cardQuantity);
        GetComponentInChildren<Button>().onClick.AddListener( () => { OnInfoButtonCallback(); });
    }
}
