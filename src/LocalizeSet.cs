/*
 * Asset holding the per-language tables that Localize searches in array order.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu]
public class LocalizeSet : ScriptableObject {
    public SystemLanguage debugLanguage = SystemLanguage.Unknown;
    public LanguageData[] languages = new LanguageData[0];
}
