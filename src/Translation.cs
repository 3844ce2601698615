/*
 * A key and translation string pair, marked Serializable so Unity's serializer can store it.
 */
using System;

[Serializable]
public struct Translation{
    public string key;
    public string translation;
}
