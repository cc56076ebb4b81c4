/*
 * Shows the player's sign-in state, avatar and currency values. Start copies the inspector labels
 * into static fields so other code can call the static Change methods without a reference; calling
 * them before Start has run hits a null label. When the player is signed in to Play Games
 * Services, the avatar is downloaded and the login label shows the player's name.
 */
using UnityEngine;
using System.Collections;
using Prime31;

public class ServiceDataHolder : MonoBehaviour {
    
    public UILabel outputData;
    static UILabel soutputData;

    public UILabel diamondValue;
    static UILabel sdiamondValue;

    public UILabel coinValue;
    static UILabel scoinValue;

    public UILabel userLogin;
    static UILabel suserLogin;

    public UITexture userPhoto;


    IEnumerator WaitForRequest(WWW www)
    {
        // Yielding the WWW waits for the download; the texture is applied only when no error came
        // back, and otherwise the photo stays as it was.
        yield return www;

        // check for errors
        if (www.error == null) {
            userPhoto.mainTexture = www.texture;

        }
    }


    // Use this for initialization
    void Start () { 
        // The statics hold the labels of whichever instance ran Start last.
        soutputData = outputData;
        sdiamondValue = diamondValue;
        scoinValue = coinValue;
        suserLogin = userLogin;

        if (PlayGameServices.isSignedIn())
        {

            GPGPlayerInfo currentUser = PlayGameServices.getLocalPlayerInfo();

            string weburl = currentUser.avatarUrl;

            WWW www = new WWW (weburl);
            StartCoroutine(WaitForRequest(www));

            ChangeUserLogin("Login as: " + currentUser.name.ToString());

        }
        else
        {
            ChangeUserLogin("You are not logged in.");

        }

    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void sampleArray(){
        var testingLevels = new string[]{
            "m-betty-lamar",
            "m-carlyle-classic",
            "m-royal-baron",
            "m-johnwhitney-stakes",
            "m-ocala-oaks",
            "m-derby-cup",
            "GoogleTestFinal",
            "GoogleLeaderboard",
            "GoogleOtherTesting",
            "MigrateData",
            "QWOP",
            "SWIPE"

        };

        for (int i = 0; i < testingLevels.Length; i++)
        {

            // Compares the list with the loaded scene's name; any listed scene returns before the
            // log line.
            if (Application.loadedLevelName == testingLevels[i]){

                return;

            } 

        }

        Debug.Log ("Saving Here!");

    }


    public static void ChangeDataDetails(string Details){
        soutputData.text = Details;
    }


    public static void ChangeDataDiamonds(string Details){
        sdiamondValue.text = Details;
    }


    public static void ChangeDataCoins(string Details){
        scoinValue.text = Details;
    }

    public static void ChangeUserLogin(string Details){
        suserLogin.text = Details;
    }

}
