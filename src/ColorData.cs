/*
 * Palette asset returning colors by index, delegating up a parent chain so the root's colors win.
 */
using UnityEngine;
using System;

[Serializable]
[CreateAssetMenu]
public class ColorData : ScriptableObject {
    public ColorData parent;
    public Color[] colors = new Color[] { UnityEngine.Color.white, UnityEngine.Color.white, UnityEngine.Color.white, UnityEngine.Color.white, UnityEngine.Color.white, };

    public Color Color(int id) {
        // When a parent is set, this asset's own colors are ignored; an id outside the root's
        // array throws.
        if (parent != null) {
            return parent.Color(id);
        } else {
            return colors[id];
        }
    }

    /// <summary>
    /// In the editor, edits restyle every ColorStyle in the open scene at once.
    /// </summary>
    void OnValidate() {
        ColorStyle[] elements = FindObjectsOfType<ColorStyle>();

        foreach(var e in elements) {
            e.ApplyStyle();
        }
    }
}
