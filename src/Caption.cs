/*
 * Exposes the text of the assigned UI Text label as a settable property.
 */
using UnityEngine;
using UnityEngine.UI;

public class Caption : MonoBehaviour {
    public Text label;

    public string Text {
        get {
            return label.text;
        }
        set {
            label.text = value;
        }
    }
}
