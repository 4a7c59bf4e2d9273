/*
 * Cycles to the next language and wraps around, so with three languages index 2 goes to 0; this
 * relies on the enum values being 0 to n-1.
 */
using UnityEngine;
using System;

public class LanguagePopup : MonoBehaviour 
{
	public void ChangeLanguage()
	{
		int langIndex = (int)LocalizationManager.Instance.CurrentLanguage;
		langIndex = (langIndex + 1) % (Enum.GetValues(typeof(LocalizationManager.Language)).Length);
		LocalizationManager.Language nextLanguage = (LocalizationManager.Language)(langIndex);
		
		print("New language is " + nextLanguage);
		LocalizationManager.Instance.CurrentLanguage = nextLanguage;
	}
}
