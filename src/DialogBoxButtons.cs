/*
 * Keeps exactly one of two labels visible, showing the active label on hover and press and the
 * inactive label on mouse-out.
 */
using UnityEngine;

public class DialogBoxButtons : MonoBehaviour {

    public UILabel active;
    public UILabel inactive;

	void OnMouseOverText(){
		active.enabled = true;
        inactive.enabled = false;
	}
	
	void OnMouseOutText(){
		active.enabled = false;
        inactive.enabled = true;
	}
	
	void OnPressText(){
        active.enabled = true;
        inactive.enabled = false;
	}
}
