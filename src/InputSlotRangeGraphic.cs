/*
 * Range input drawn as a row of icons. The first value children are active, and a value label
 * appears when the maximum exceeds 10. The plus and minus buttons move by the configured step and
 * turn non-interactable at the bounds. With the ship-damage flag, child 15 is an extra marker
 * shown while the value is below 3.
 */
using UnityEngine;
using TMPro;

public class InputSlotRangeGraphic : MonoBehaviour, InputSlotGraphic.IInputSlot
{
    public TextMeshProUGUI inputValueLabel;
    [Tooltip("- and +")]
    public UnityEngine.UI.Button[] inputButtons;

    public RectTransform imageParent;

    int iStep = 0;
    int iValue = 0;
    bool isShipDamage;
    InputSlot.InputBounds iBounds;

    public int InputValue
    {
        get { return iValue; }
        private set
        {
            if (inputValueLabel != null)
            {
                iValue = value;

                // The loop runs to iBounds.max, so imageParent needs at least that many children.
                // For example, with max 5 and value 3, children 0 to 2 are on and 3 and 4 are off.
                for (int i = 0; i < iBounds.max; i++)
                {
                    if (iValue > i)
                    {
                       imageParent.GetChild(i).gameObject.SetActive(true);
                    }
                    else
                    {
                        imageParent.GetChild(i).gameObject.SetActive(false);
                    }
                    
                }

                if (isShipDamage)
                {
                    // Ship-damage rows also need a child at index 15.
                    if(iValue < 3)
                         imageParent.GetChild(15).gameObject.SetActive(true);
                    else
                        imageParent.GetChild(15).gameObject.SetActive(false);
                }

                inputValueLabel.text = iValue.ToString();
                Debug.Log(name + " InputValue : " + inputValueLabel.text);
            }
        }
    }

    public void Configure(int defaultValue, int step, InputSlot.InputBounds bounds, string description,bool _isShipDamage)
    {
        // Step, bounds and flag are stored before the value, because the setter reads them.
        iStep = step;
        iBounds = bounds;
        isShipDamage = _isShipDamage;

        InputValue = defaultValue;

        if (iBounds.max > 10)
            inputValueLabel.gameObject.SetActive(true);

        foreach (RectTransform child in imageParent)
        {
            // Only the first 15 children get the description sprite; index 15 keeps its own image.
            if (child.GetSiblingIndex() < 15)
                child.GetComponent<UnityEngine.UI.Image>().sprite = DataLayer.GraphicResources.GetSprite_UserInput(description);

            if (isShipDamage && child.GetSiblingIndex() == 15)
                child.gameObject.SetActive(true);

        }

        // Activates the first defaultValue children again, which matches what the setter already
        // did.
        for (int i = 0; i < defaultValue; i++)
        {
            imageParent.GetChild(i).gameObject.SetActive(true);
        }

        updateButtons();
    }

    public void OnIncreaseInput()
    {
        InputValue += iStep;
        updateButtons();
    }
    public void OnDecreaseInput()
    {
        InputValue -= iStep;
        updateButtons();
    }

    void updateButtons()
    {
        // Index 0 is minus and index 1 is plus. Because only equality is tested, the bounds are
        // reached exactly when the step divides the range.
        inputButtons[0].interactable = !(InputValue == iBounds.min);
        inputButtons[1].interactable = !(InputValue == iBounds.max);
    }
}
