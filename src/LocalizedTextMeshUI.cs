/*
 * A TextMeshPro text that shows the localized string for localizationKey while playing and
 * refreshes itself whenever LocalizationManager raises LanguageUpdated.
 */
using UnityEngine;
using TMPro;

public class LocalizedTextMeshUI : TextMeshProUGUI {

	public string localizationKey;

	protected override void Start () {
		base.Start();

		if(Application.isPlaying)
		{
			text = LocalizationManager.LocalizedString(localizationKey);
			LocalizationManager.Instance.LanguageUpdated += UpdateLocalizedValue;
		}
	}

	protected override void OnDestroy () {
		base.OnDestroy();
		LocalizationManager.Instance.LanguageUpdated -= UpdateLocalizedValue;
	}

	public void UpdateLocalizedValue(){
		text = LocalizationManager.LocalizedString(localizationKey);
        print(localizationKey + ": " + text);
	}

    public void UpdateLocalizationKey(string nLocKey)
    {
        // Only a changed key updates the text, and only in play mode. localizationKey must not be
        // null here, since Equals is called on it.
        if (!localizationKey.Equals(nLocKey))
        {
            localizationKey = nLocKey;
            if (Application.isPlaying)
            {
                text = LocalizationManager.LocalizedString(localizationKey);
            }
        }
    }
}
