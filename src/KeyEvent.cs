/*
 * Invokes onKeyPressed once, in the frame the configured key goes down.
 */
using UnityEngine;
using UnityEngine.Events;

public class KeyEvent : MonoBehaviour {
    public UnityEvent onKeyPressed = new UnityEvent();
    public KeyCode keyCode = KeyCode.Escape;
	
	void Update () {
        if (Input.GetKeyDown(keyCode)) {
            onKeyPressed.Invoke();
        }
	}
}
