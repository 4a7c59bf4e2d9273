/*
 * Shows a given string in the timer label, and does nothing when no label is assigned.
 */
using UnityEngine;
using TMPro;

public class DigitalClockComponent : MonoBehaviour {

    public TextMeshProUGUI timerTextLabel;


    public string TimerValue {
        set {
            if ( timerTextLabel != null ) {
                timerTextLabel.text = value;
            }
        }
    }

}
