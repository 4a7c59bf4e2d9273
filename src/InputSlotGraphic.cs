/*
 * Hosts one configured input row. Load stores the configuration, shows its localized description,
 * and instantiates a slot prefab under configuredContent: a check for winning conditions, a custom
 * counter for the TheKingOfPirates mission, and a range otherwise. It then finds the IInputSlot
 * component in that prefab and configures it. InputValue reads the slot and scales score inputs by
 * the configuration's multiplier.
 */
using UnityEngine;
using TMPro;

public class InputSlotGraphic : MonoBehaviour
{
    public ABColorMap colors;

    public TextMeshProUGUI inputDescriptionLabel;
    public UnityEngine.UI.Image inputDescriptiveImage;
    public RectTransform configuredContent;

    public InputConfiguration config;

    IInputSlot inputSlot;

    /// <summary>
    /// Contract shared by the check, custom check and range slots. Some implementations ignore
    /// step, description or the damage flag.
    /// </summary>
    public interface IInputSlot
    {
        int InputValue { get; }

        void Configure(int defaultValue, int step, InputSlot.InputBounds bounds, string description,bool _isShipDamage);
    }

    public string InputDescription
    {
        // Returns the localized text, not the key that was assigned.
        get { return inputDescriptionLabel.text; }
        set
        {
            if (inputDescriptionLabel != null)
            {
                inputDescriptionLabel.text = LocalizationManager.LocalizedString(value);
            }
        }
    }

    public int InputValue
    {
        get
        {
            if (inputSlot != null)
            {

                // Winning-condition values are returned unscaled. Score values are multiplied, so
                // a slot value of 3 with a multiplier of 5 yields 15.
                if (config.isWinningConditionCheck)
                {
                    return inputSlot.InputValue;
                }
                else
                {
                    return inputSlot.InputValue * config.scoreMultiplayer;
                }

            }
            else
            {
                // Before Load no slot exists, so the value is 0.
                return 0;
            }
        }
    }

    public bool IsWinningCondition
    {
        get { return config.isWinningConditionCheck; }
    }

    public void Load(InputConfiguration iConfig, bool _isShipDamage)
    {
        config = iConfig;
        InputDescription = iConfig.description;

        RectTransform iRect;

        if (config.isWinningConditionCheck)
        {
            iRect = DataLayer.GraphicResources.InstantiateInputConfiguration(DataLayer
                .GraphicResources.InputConfiguration.Check);

            // The description key also selects the icon sprite.
            inputDescriptiveImage.sprite = DataLayer.GraphicResources.GetSprite_UserInput(iConfig.description);
        }
        else
        {
            if (DataLayer.Session.CurrentMissionId != (int)Missions.TheKingOfPirates)
            {
                iRect = DataLayer.GraphicResources
                    .InstantiateInputConfiguration(DataLayer.GraphicResources.InputConfiguration.Range);
            }
            else
            {
                iRect = DataLayer.GraphicResources
                   .InstantiateInputConfiguration(DataLayer.GraphicResources.InputConfiguration.CheckCustom);
            }
        }

        iRect.SetParent(configuredContent);
        iRect.localScale = Vector3.one;
        iRect.localPosition = Vector3.zero;

        // The prefab must contain an IInputSlot on itself or a child, or the next call has no
        // target.
        inputSlot = iRect.GetComponentInChildren<IInputSlot>();
        inputSlot.Configure(iConfig.defValue, iConfig.step, iConfig.valueBounds, iConfig.description, _isShipDamage);

    }

}
