/*
 * Stepper that holds an integer between bounds and shows it in a label. The increase and decrease
 * buttons move it by inputStep, and each button is disabled once one more step would leave the
 * bounds.
 */
using UnityEngine.UI;
using System;
using UnityEngine;

public class InputSlot: MonoBehaviour {

    [Serializable]
    public struct InputBounds {
        public int min;
        public int max;
    }

    public InputBounds inputBounds;
    public int inputStep;
    public int inputDefault;

    public Text inputDesctiptionLabel;
    public Text inputValueLabel;

    int inputValueRaw;

    public string InputDescription {
        get {
            return inputDesctiptionLabel.text;
        }
        set {
            inputDesctiptionLabel.text = value;
        }
    }

    /// <summary>
    /// The getter parses the label text, while the setter writes the raw field; setting does not
    /// refresh the button states.
    /// </summary>
    public int InputValue {
        get {
            return int.Parse(inputValueLabel.text);
        }
        set {
            inputValueRaw = value;
            inputValueLabel.text = inputValueRaw.ToString();
        }
    }

    public Button increaseValueButton;
    public Button decreaseValueButton;

    void Start() {
        InputValue = inputDefault;
    }

    public void IncreaseValue() {
        // Example: with min 0, max 10 and step 3, a value of 9 returns here because 12 exceeds 10.
        // A value of 6 moves to 9 and disables increase.
        if ( inputValueRaw + inputStep > inputBounds.max ) {
            return;
        }
        inputValueRaw += inputStep;
        inputValueLabel.text = inputValueRaw.ToString();
        increaseValueButton.interactable = inputValueRaw + inputStep <= inputBounds.max;
        decreaseValueButton.interactable = inputValueRaw - inputStep >= inputBounds.min;
    }

    public void DecreaseValue() {
        if ( inputValueRaw - inputStep < inputBounds.min ) {
            return;
        }
        inputValueRaw -= inputStep;
        inputValueLabel.text = inputValueRaw.ToString();
        increaseValueButton.interactable = inputValueRaw + inputStep <= inputBounds.max;
        decreaseValueButton.interactable = inputValueRaw - inputStep >= inputBounds.min;
    }

}
