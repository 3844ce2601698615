/*
 * Radio-style selection: Hit marks this instance pressed and fires onOff on each other pressed
 * instance found by FindObjectsOfType, clearing it.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnlyOnePressed : MonoBehaviour {
    public UnityEvent onOff = new UnityEvent();

    bool pressed = false;

    public void Hit() {
        pressed = true;
        foreach (var t in FindObjectsOfType<OnlyOnePressed>()) {
            // Hitting an already pressed instance fires nothing on itself.
            if (t.pressed && t != this) {
                t.Unpress();
            }
        }
    }

    void Unpress() {
        onOff.Invoke();
        pressed = false;
    }
}
