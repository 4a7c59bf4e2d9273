/*
 * Keeps one persistent instance holding the key-to-text table for the current language, loaded on
 * first lookup from a LocalizationMap resource. Setting CurrentLanguage reloads the table and
 * raises LanguageUpdated so listeners can refresh their text.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.Linq;

public class LocalizationManager: MonoBehaviour {
    private static LocalizationManager _instance;
    public static LocalizationManager Instance{
        get {
            if(_instance == null)
            {
                GameObject newInstance = new GameObject("LocalizationManager");
                // AddComponent runs Awake, which registers the instance before this line assigns
                // it again.
                _instance = newInstance.AddComponent<LocalizationManager>();
            }
            return _instance;
        }
    }

    public enum Language{English,Italian,Portuguese,German,French, Czech }

    private Dictionary<string,string> localization;

    private Language currentLanguageKey;
    public Language CurrentLanguage{
        get{
            return currentLanguageKey;
        }
        set {
            currentLanguageKey = value;
            loadMap();
            if(LanguageUpdated != null)
                LanguageUpdated();
        }
    }

    private bool forceLanguageChoice = true;
    private Language forcedLanguageChoice = Language.Czech;

	void Awake () {
        // A second copy destroys its own GameObject, so only the first instance survives scene
        // loads.
        if(_instance != null) {
            Destroy(gameObject);
            return;
        }
        _instance = this;

        localization = null;

        var list = System.Enum.GetValues(typeof(Language));
        // Matches the system language name against the enum names, then casts the found position
        // back to Language. The cast holds because the enum values run 0 to 5 in order. No match
        // leaves English, the default.
        int langIndex = Array.FindIndex((Language[])list, l => l.ToString().Equals(Application.systemLanguage.ToString()));
        if(langIndex!=-1)
            currentLanguageKey = (Language)langIndex;

        Debug.Log ("Language set to " + currentLanguageKey);
        DontDestroyOnLoad(gameObject);
	}

    public event Action LanguageUpdated;

    private static void loadMap() {
        LocalizationMap mapSource = Resources.Load<LocalizationMap>("ScriptableObjects/LocalizationMap");
        _instance.localization = new Dictionary<string, string>();

        List<string> localizedValues = mapSource.LanguageValuesList(_instance.currentLanguageKey.ToString());

        Debug.Log("key count " + mapSource.keys.Count);
        Debug.Log("localizedValues count " + localizedValues.Count);
        // Keys and values pair by position and stop at the shorter list. A repeated key makes
        // Dictionary.Add throw.
        for (int i = 0; i < mapSource.keys.Count && i < localizedValues.Count; i++)
        {
            _instance.localization.Add(mapSource.keys[i], localizedValues[i]);
        }
    }

    public static string LocalizedString(string key) {
        if(Instance.localization == null){
            loadMap();            
        }
        
        if(_instance.localization.ContainsKey(key))
            return _instance.localization[key];
        
        // Unknown keys come back unchanged, so a missing entry shows its key.
        return key;
    }

    public static string[] GetKeysWithRoot(string root)
    {
        if (Instance.localization == null)
        {
            loadMap();
        }

        return _instance.localization.Keys.Where(k => k.StartsWith(root)).ToArray();
    }
}
