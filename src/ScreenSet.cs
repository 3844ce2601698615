/*
 * Sets ApplicationChrome to dimmed with a hidden status bar and a visible navigation bar, then
 * applies it, both at Start and each time the app regains focus.
 */
using UnityEngine;


public class ScreenSet : MonoBehaviour {

    void Start () {
		SetScreen();
	}
	
    void OnApplicationFocus(bool focusStatus) {
		// Runs only on gaining focus; losing focus changes nothing.
		if(focusStatus){SetScreen();}
    }
    
	void SetScreen(){
		ApplicationChrome.dimmed = true;
		ApplicationChrome.statusBarState = ApplicationChrome.States.Hidden;
		ApplicationChrome.navigationBarState = ApplicationChrome.States.Visible;
		ApplicationChrome.applyUIStates();
	}
}
