/*
 * A button that chooses its action from its own label text. "NEW ACCOUNT" sets the migrate flag to
 * "2" and opens Horses. "MIGRATE" copies the old data files and opens Horses only when the copy
 * succeeds.
 */
using UnityEngine;

public class MigrateButton : MonoBehaviour {

	public UILabel buttonText;
	public UILabel logindetail;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnClick(){
		if(buttonText.text == "NEW ACCOUNT"){

			DQData.UpdateUsersData("migrate","2","string");
            SceneLoader.LoadLevel("Horses");
			Debug.Log("Click NEW ACCOUNT");

		}

		if(buttonText.text == "MIGRATE"){

			string Path = DQData.GetOldDocumentsPath();
            string result = DQData.migrateOldDataFiles();
            Debug.Log(result);

            if (result == "success")
            {
				DQData.UpdateUsersData("migrate","1","string");
				SceneLoader.LoadLevel("Horses");
            }			
			// Any result other than "success" or "notexist" leaves the screen unchanged and shows
			// no message.
			if(result == "notexist"){
				logindetail.text = "Old File not exist, unable to migrate data";
			}

		}
	}
}
