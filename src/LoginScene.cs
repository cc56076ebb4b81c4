/*
 * Sets up Play Games Services when the login scene starts. For a player who is already signed in,
 * it changes the screen's text so the login button enters instead of signing in.
 */
using UnityEngine;

using Prime31;

public class LoginScene : MonoBehaviour {

    public UILabel loginButtonLabel; 
    public UILabel logindetail;
    private bool isUserLogin;

	// Use this for initialization
	void Start () {

        PlayGameServices.enableDebugLog(true);

        PlayGameServices.init("YOUR_CLIENT_ID.apps.googleusercontent.com", true, true, true);
	    
        if (PlayGameServices.isSignedIn()) {
            checkuserLoginDetails();
        }else{
            Debug.Log("not Login");
            isUserLogin = false;
        }
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void checkuserLoginDetails()
    {
        logindetail.text = "Welcome back User";
        loginButtonLabel.text = "Enter";
    }

    /// <summary>
    /// Static, so it can be called without an instance. It moves to the migration scene only when
    /// the player is signed in.
    /// </summary>
    public static void checkUserLogin()
    {
        if (PlayGameServices.isSignedIn())
        {
            SceneLoader.LoadLevel("GoogleMigrateData");
        }else{
            Debug.Log("Not Login");
        }
    }

}
