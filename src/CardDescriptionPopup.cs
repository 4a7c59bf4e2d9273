/*
 * Popup showing a card's large image, localized name and description; it closes itself on any
 * button press unless told otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardDescriptionPopup : GenericPopup {

    public Image cardImage;

    public CardsDeckEnum Card {
        set {
            cardImage.sprite = DataLayer.GraphicResources.GetSprite_CardImage(value, false);
        }
    }

    public void PopulateUI(CardsDeckEnum card, bool autoclose = true) {
        Card = card;
        // Only cards whose enum value is below 50 get a title; the rest show none.
        if ( (int)card < 50 ) {
            Title = ABUtils.CardLocalizedName(card);
        } else {
            Title = string.Empty;
        }

        // These two cards get a wider left title margin; other cards keep whatever margin the
        // label already has.
        if ( card == CardsDeckEnum.TwinGunboats ) {
            titleLabel.margin = new Vector4(135, 0, 0, 0);
        }

        if ( card == CardsDeckEnum.Fort ) {
            titleLabel.margin = new Vector4(147, 0, 0, 0);
        }

        Message = ABUtils.CardLocalizedDescription(card);

        if ( autoclose ) {
            ButtonPressed += id => { Dispose(); };
        }
    }

}
