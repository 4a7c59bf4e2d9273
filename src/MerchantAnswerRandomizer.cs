/*
 * On Awake, shows one localized string chosen at random from all keys sharing a fixed prefix, if a
 * label is assigned.
 */
using UnityEngine;
using TMPro;

// used when there is no answer to the merchant's message.
public class MerchantAnswerRandomizer : MonoBehaviour {

	public TextMeshProUGUI noAnswerText;

	private string NoAnswerText
	{
		set
		{
			if (noAnswerText != null)
			{
				noAnswerText.text = value;
			}
		}
	}

	private void Awake()
	{
		string[] availableAnswers = LocalizationManager.GetKeysWithRoot("MSN_8_MERCHANT_FEED_NOPE_");
		
		// The int overload of Range excludes its upper bound, so the index stays inside the array.
		NoAnswerText = LocalizationManager.LocalizedString(availableAnswers[UnityEngine.Random.Range(0, availableAnswers.Length)]);
	}
}
