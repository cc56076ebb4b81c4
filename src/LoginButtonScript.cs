/*
 * Makes one button either start sign-in or enter the test scene, depending on the text of its
 * label.
 */
using UnityEngine;
using Prime31;

public class LoginButtonScript : MonoBehaviour {

    public UILabel buttonLoginText;

	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Label text other than Login or Enter does nothing. LoginScene sets the text to Enter once
    /// the player is signed in.
    /// </summary>
    void OnClick()
    {
        if (buttonLoginText.text == "Login")
        {
            Debug.Log("Click Login");
            PlayGameServices.authenticate();
        }

        if (buttonLoginText.text == "Enter")
        {
			Debug.Log("Click Login");
			
			SceneLoader.LoadLevel("GoogleTestFinal");
        }
    }
}
