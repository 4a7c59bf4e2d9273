/*
 * Yes/no input: it stores a bool and exposes it as 0 or 1 through InputValue.
 */
using UnityEngine;
using TMPro;

public class InputSlotCheckGraphic : MonoBehaviour, InputSlotGraphic.IInputSlot
{
    public TextMeshProUGUI inputValueLabel;
    public UnityEngine.UI.Button inputButtons;

    bool iValue = false;

    GameObject buttonMissionComplete;

    public int InputValue
    {
        get { return System.Convert.ToInt32(iValue); }
        private set
        {
            if (inputValueLabel != null)
            {
                // Any nonzero default becomes true, but only when a label is assigned.
                iValue = System.Convert.ToBoolean(value);
            }
        }
    }

    public void Configure(int defaultValue, int step, InputSlot.InputBounds bounds, string description,bool _isShipDmage)
    {
        InputValue = defaultValue;
    }

    public void OnCheckInput(bool v)
    {
        // Sets the flag directly, without the label check in the setter.
        iValue = v;
    }
}
