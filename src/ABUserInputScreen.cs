/*
 * Builds one input slot per game-end input configured for the current difficulty and sets the
 * shared graphic to the mission-end state. On confirm it sums every slot's value into ResultScore.
 * PositiveResult is false only when the third slot has a range component whose value is below its
 * configured default. It then pushes the next screen.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ABUserInputScreen : ABMissionScreen
{
    public RectTransform rangeInputSlotRef;
    public RectTransform rangeContent;
    public TextMeshProUGUI missionIndexLabel;

    public List<InputSlotGraphic> inputs;

    public string MissionIndexDescription
    {
        get
        {
            if (missionIndexLabel != null)
            {
                return missionIndexLabel.text;
            }
            else
            {
                return null;
            }

        }
        set
        {
            if (missionIndexLabel != null)
            {
                missionIndexLabel.text = value;
            }
        }
    }

    public bool PositiveResult
    {
        get;
        private set;
    }

    public int ResultScore
    {
        get;
        private set;
    }

    protected override void PopulateUI()
    {
        MissionIndexDescription = string.Format(LocalizationManager.LocalizedString("MSN_INDEX"), MissionData.missionIndex + 1);

        inputs = new List<InputSlotGraphic>(MissionData.gameEndInputs[DataLayer.Instance.Difficulty].list.Length);

        foreach (InputConfiguration iConfigRef in MissionData.gameEndInputs[DataLayer.Instance.Difficulty].list)
        {
            RectTransform newRange = Instantiate(rangeInputSlotRef);
            newRange.SetParent(rangeContent);
            newRange.localScale = Vector3.one;
            newRange.localPosition = new Vector3(newRange.localPosition.x, newRange.localPosition.y, 0f);

            InputSlotGraphic newInputRangeGraph = newRange.GetComponent<InputSlotGraphic>();

            // The flag is true only for the second slot created, because Count is read before the
            // new slot is added.
            newInputRangeGraph.Load(iConfigRef, inputs.Count == 1);

            inputs.Add(newInputRangeGraph);

        }

        if (stackManager.SharedGraphic != null)
        {
            stackManager.SharedGraphic.SetAnimatorStateToScreen(ABGameplaySharedGraphic.AnimatorScreen.MissionEnd);
        }
    }

    public void OnConfirm()
    {
        bool cSuccessMissionResult = true;
        int score = 0;

        foreach (InputSlotGraphic cInput in inputs)
        {
            Debug.Log("Input " + cInput.InputDescription + " is" + cInput.InputValue);
            score += cInput.InputValue;
        }

        // Only the third slot decides success; for example, a default of 5 and an entered 3 fails
        // the mission even though 3 is still added to the score.
        if (inputs.Count > 2)
        {
            InputSlotRangeGraphic specialInput = inputs[2].GetComponentInChildren<InputSlotRangeGraphic>();
            if (specialInput != null)
            {
                if (specialInput.InputValue < inputs[2].config.defValue)
                {
                    Debug.Log("Input " + inputs[2].InputDescription + " is" + inputs[2].InputValue);
                    cSuccessMissionResult = false;
                }
            }
        }

        if (stackManager.SharedGraphic != null)
        {
            // Undoes the freeze animation that the timer screen started on the custom background
            // it handed to the shared graphic.
            stackManager.SharedGraphic.customBackground.DeactivateFreezeAnimation();
        }

        ResultScore = score;
        PositiveResult = cSuccessMissionResult;

        PushNextScreen();
    }
}
