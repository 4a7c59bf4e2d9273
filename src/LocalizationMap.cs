/*
 * Stores keys plus one value list per language, where values[i] belongs to languages[i]. An
 * unknown language falls back to values[0].
 */
using UnityEngine;
using System.Collections.Generic;

public class LocalizationMap : ScriptableObject {
    public List<string> keys;
    public List<string> languages;
    public List<ListWrapper> values;

    public List<string> LanguageValuesList(string languageKey)
    {
        int langaugeIndex = languages.IndexOf(languageKey);
        if(langaugeIndex!=-1)
            return values[langaugeIndex].list;
        return values[0].list;
    }
}
