/*
 * Shows one card: its name on two labels, a quantity badge, and the same card sprite on every
 * target image with a small random tilt. LoadData is the entry point. It stores the card id that
 * the info button later passes to the popup. A quantity of 99 is shown and read back as "?".
 */
using UnityEngine;
using static DataLayer;
using TMPro;
using UnityEngine.UI;

public class CardGraphic : MonoBehaviour
{
    public Animator buttonAnimator;
    public UnityEngine.UI.Image[] targetGraphics;
    public RectTransform quantityLabelRoot;
    public TextMeshProUGUI quantityLabel;
    public TextMeshProUGUI nameLabel;
    public TextMeshProUGUI nameLabel2;
    [HideInInspector]
    public int localEulerAngles;

    public int Quantity
    {
        // Reverses the setter: "?" reads as 99 and any other text is parsed as an int. Without a
        // label the getter returns -1.
        get { return quantityLabel != null ? (quantityLabel.text == "?" ? 99 : int.Parse(quantityLabel.text)) : -1; }
        set
        {
            if (quantityLabel != null)
            {
                // Zero or below hides the label and its root, but the text is still written. For
                // example, CardsColumnGraphic's default of -1 leaves "-1" hidden.
                quantityLabel.gameObject.SetActive(value > 0);

                if (quantityLabelRoot != null)
                {
                    quantityLabelRoot.gameObject.SetActive(value > 0);
                }

                if (value != 99)
                {
                    quantityLabel.text = string.Format("{0}", value);
                }
                else
                {
                    quantityLabel.text = "?";
                }
            }
        }
    }

    public string Name
    {
        get { return nameLabel != null ? nameLabel.text : null; }
        set
        {
            if (nameLabel != null)
            {
                nameLabel.text = value;
            }
            if (nameLabel2 != null)
            {
                nameLabel2.text = value;
            }
        }
    }

    public CardsDeckEnum Card { get; protected set; }

    public virtual void LoadData(CardsDeckEnum cardId, int cardQuantity)
    {
        Card = cardId;
        localEulerAngles = Random.Range(-3, 3);

        // These two cards get the same left margin on both name labels. Here both labels must be
        // assigned, because they are not null-checked.
        if (cardId == CardsDeckEnum.TwinGunboats)
        {
            nameLabel.margin = new Vector4(54, 0, 0, 0);
            nameLabel2.margin = new Vector4(54, 0, 0, 0);
        }

        if (cardId == CardsDeckEnum.Fort)
        {
            nameLabel.margin = new Vector4(90, 0, 0, 0);
            nameLabel2.margin = new Vector4(90, 0, 0, 0);
        }

        Quantity = cardQuantity;
        if (nameLabel && cardQuantity == 0)
        {
            nameLabel.gameObject.SetActive(false);
        }
        // A zero quantity also stops the button animator, but only when a second name label
        // exists.
        if (nameLabel2 && cardQuantity == 0)
        {
            buttonAnimator.enabled = false;
            nameLabel2.gameObject.SetActive(false);
        }
        Name = cardId.CardLocalizedName();

        foreach (Image img in targetGraphics)
        {
            if (img != null)
            {
                img.sprite = GraphicResources.GetSprite_CardImage(cardId, true);
                img.rectTransform.localEulerAngles = new Vector3(0, 0, localEulerAngles);
            }
        }
    }

    public void OnInfoButtonCallback()
    {
        GraphicResources.InstantiateCardInfoPopup(null, Card);
    }
}
