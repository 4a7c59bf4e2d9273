/*
 * Works like the token view, except that the instantiated upgrade prefab becomes the set of sprite
 * targets.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UpgradeGraphic : CardGraphic {

    public RectTransform upgradeRoot;

    public override void LoadData (CardsDeckEnum cardId, int cardQuantity) {
        base.LoadData(cardId, cardQuantity);

        RectTransform upgradeRt = Instantiate(DataLayer.GraphicResources.GetPrefabRef_Upgrade(cardId));

        // Replaces targetGraphics with every Image in the new instance, inactive ones included, so
        // the loop below paints the instance rather than the images set before.
        targetGraphics = upgradeRt.GetComponentsInChildren<Image>(true);

        upgradeRt.SetParent(upgradeRoot.parent);
        upgradeRt.localPosition = Vector3.zero;

        foreach (Image i in targetGraphics) {
            if ( i != null ) {
                i.sprite = DataLayer.GraphicResources.GetSprite_CardImage ( cardId, true );
            }
        }
        upgradeRt.GetComponentInChildren<Button>().onClick.AddListener( () => { OnInfoButtonCallback(); });
    }

}
