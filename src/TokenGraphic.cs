/*
 * After base loading, places a token prefab instance for the card beside tokenRoot at the local
 * origin. It gives the inherited target images the card sprite and hooks the instance's button to
 * the info callback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class TokenGraphic : CardGraphic {

    public RectTransform tokenRoot;

    public override void LoadData (CardsDeckEnum cardId, int cardQuantity) {
        base.LoadData(cardId, cardQuantity);

        RectTransform tokenRt = Instantiate(DataLayer.GraphicResources.GetPrefabRef_Token(cardId));
        tokenRt.SetParent(tokenRoot.parent);
        tokenRt.localPosition = Vector3.zero;

        foreach (Image i in targetGraphics) {
            if ( i != null ) {
                i.sprite = DataLayer.GraphicResources.GetSprite_CardImage ( cardId, true );
            }
        }
        tokenRt.GetComponentInChildren<Button>().onClick.AddListener( () => { OnInfoButtonCallback(); });
    }

}
