/*
 * Shows one damaged ship module: a localized name, a count and an image. A count of zero
 * deactivates the whole object. When a second graphic is linked, a count of 2 also shows it after
 * half a second, and any other count cancels that and clears it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using TMPro;

public class ShipDamageDescriptionGraphic : MonoBehaviour
{
    public ShipDamageDescriptionGraphic secondDamageDescriptionGraphic;
    public TextMeshProUGUI descriptionLabel;
    public Image damageImage;
    public TextMeshProUGUI quantityLabel;

    public ShipModules Description
    {
        set
        {
            if (descriptionLabel != null)
            {
                // The key is "SHIP_" plus the enum member's name in upper case.
                descriptionLabel.text = LocalizationManager.LocalizedString(
                    "SHIP_" + value.ToString().ToUpperInvariant());
            }
        }
    }

    public int Quantity
    {
        set
        {
            if (quantityLabel != null)
            {
                quantityLabel.text = value.ToString();
            }
            if (damageImage != null)
            {
                damageImage.enabled = (value != 0);
            }

            // The object is activated before a coroutine can start, because Unity cannot start
            // coroutines on an inactive object.
            gameObject.SetActive(value != 0);

            if (secondDamageDescriptionGraphic != null)
            {
                if (value != 2)
                {
                    // Cancels a pending delayed activation, so a quick change from 2 to 1 does not
                    // show the second graphic later.
                    StopAllCoroutines();
                    secondDamageDescriptionGraphic.Quantity = 0;
                }
                if (value == 2)
                {
                    StartCoroutine(delaySecondDamageActivation());
                }
            }
        }
    }

    IEnumerator delaySecondDamageActivation()
    {
        yield return new WaitForSeconds(.5f);
        // The second graphic may have its own link, so a 2 can chain further down.
        secondDamageDescriptionGraphic.Quantity = 2;
    }
}
