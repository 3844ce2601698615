/*
 * Replaces UI texts with translations for the device language. Start picks the first LanguageData
 * in the LocalizeSet that lists Application.systemLanguage, builds a dictionary from each
 * translation's key cut to keyLength characters, then matches every Text under the listed
 * GameObjects, inactive ones included, by the first keyLength characters of its current text.
 * Texts without a match stay unchanged, and nothing changes when no language data matches.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;

[System.Serializable]
[CreateAssetMenu]
public class LanguageData : ScriptableObject {
    /// <summary>
    /// Number of leading characters compared; keys and texts shorter than this are used whole.
    /// </summary>
    public int keyLength = 5;
    public SystemLanguage[] languages = new SystemLanguage[0];
    public Translation[] translations = new Translation[0];
}

public class Localize : MonoBehaviour {
    public LocalizeSet localization;
    public GameObject[] gameobjects = new GameObject[0];

    void Start() {
        LanguageData language = GetLanguageData(GetLanguage());

        if (language != null) {
            TranslateAll(CreateDict(language), language.keyLength);
        }
    }

    Dictionary<string, string> CreateDict(LanguageData language) {
        // Two translations whose keys share their first keyLength characters make ToDictionary
        // throw an ArgumentException.
        return language.translations.ToDictionary(t => t.key.Substring(0, Mathf.Min(language.keyLength, t.key.Length)),
                        t => t.translation);
    }

    void TranslateAll(Dictionary<string, string> dict, int keyLength) {
        foreach (var gameObj in gameobjects) {
            foreach (var text in gameObj.GetComponentsInChildren<Text>(true)) {
                // Example with keyLength 5: a Text reading "Start game" is looked up as "Start".
                string key = text.text.Substring(0, Mathf.Min(keyLength, text.text.Length));
                string result = null;
                if (dict.TryGetValue(key, out result)) {
                    text.text = result;
                }
            }
        }
    }

    SystemLanguage GetLanguage() {
        return Application.systemLanguage;
    }

    LanguageData GetLanguageData(SystemLanguage language) {
        // The first entry listing the language wins; null when none does.
        return localization.languages.FirstOrDefault(l => l.languages.Contains(language));
    }
}
