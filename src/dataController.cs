/*
 * Starts Play Games Services with debug logging on, and publishes two labels through static fields
 * so that ShowUserDiamonds and ShowUserCoins can update them from anywhere.
 */
using UnityEngine;
using Prime31;


public class dataController : MonoBehaviour {

    // Use this for initialization

    public UILabel lblDiamonds;
    static UILabel slblDiamonds;

    public UILabel lblCoins;
    static UILabel slblCoins;

    void Start()
    {

        
        //Log in to GooglePlay
        
        PlayGameServices.enableDebugLog(true);
        PlayGameServices.init("YOUR_OAUTH_CLIENT_ID.apps.googleusercontent.com", true, true,true);
        // The statics stay null until Start runs, so the Show methods throw if called earlier.
        slblDiamonds = lblDiamonds;
        slblCoins = lblCoins;

    }
	
	// Update is called once per frame
	void Update () {
	
	}


    public static void ShowUserDiamonds(string userDiamonds)
    {

        slblDiamonds.text = userDiamonds.ToString();

    }
    public static void ShowUserCoins(string userCoins)
    {

        slblCoins.text = userCoins.ToString();

    }
}
