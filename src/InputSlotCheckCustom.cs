/*
 * Counter input for one mission. Each value shows one more child image and moves the value label
 * up. The minus and plus buttons hide themselves at the bounds, which keeps the value inside them,
 * and a result panel is hidden while the value is a zero minimum. Configure sets the bounds before
 * the first value, because the setter indexes children relative to bounds.min.
 */
using UnityEngine;
using TMPro;

public class InputSlotCheckCustom : MonoBehaviour, InputSlotGraphic.IInputSlot
{
    public RectTransform inputValueRect;
    public TextMeshProUGUI inputValueLabel;

    public RectTransform imageParent;

    public UnityEngine.UI.Button decreaseButton;
    public UnityEngine.UI.Button increaseButton;

    InputSlot.InputBounds bounds;
    int iValue = 0;

    GameObject buttonMissionComplete;
    public GameObject resultPaper;

    public int InputValue
    {
        get { return iValue; }
        private set
        {
            if (inputValueLabel != null)
            {
                // The value, text and images change only when a label is assigned.
                iValue = value;

                inputValueLabel.text = iValue.ToString();

                // The child at offset value - min is shown. Below offset 20, the next child is
                // hidden, so decreasing removes the top image. For example, with min 0 and value
                // 3, child 3 is on, child 4 is off, and the label's y is 12.
                imageParent.GetChild(iValue - bounds.min).gameObject.SetActive(true);

                if (iValue - bounds.min < 20)
                {
                    inputValueRect.anchoredPosition = new Vector3(0, 6 * (iValue - 1), -3);
                    imageParent.GetChild(iValue - bounds.min + 1).gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Only the default value and bounds are used. Steps here are always 1.
    /// </summary>
    public void Configure(int defaultValue, int step, InputSlot.InputBounds _bounds, string description,
                            bool _isShipDmage)
    {
        bounds = _bounds;
        InputValue = defaultValue;

        UpdateButtons();
    }

    public void OnIncreaseInput()
    {
        InputValue += 1;
        UpdateButtons();
    }
    public void OnDecreaseInput()
    {
        InputValue -= 1;
        UpdateButtons();
    }

    void UpdateButtons()
    {
        // At the minimum the minus button hides. The result panel hides only when that minimum is
        // 0.
        if (InputValue == bounds.min && InputValue == 0)
        {
            resultPaper.SetActive(false);
            decreaseButton.gameObject.SetActive(false);
        }
        else if (InputValue == bounds.min && InputValue != 0)
        {
            resultPaper.SetActive(true);
            decreaseButton.gameObject.SetActive(false);
        }
        else
        {
            if (!resultPaper.activeInHierarchy)
                resultPaper.SetActive(true);

            decreaseButton.gameObject.SetActive(true);
        }

        if (InputValue == bounds.max)
            increaseButton.gameObject.SetActive(false);
        else
            increaseButton.gameObject.SetActive(true);

    }
}
