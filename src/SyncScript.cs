/*
 * Shows the logout sync dialog at start. checkSyncScript routes by stored state: to MigrateData
 * when an old profile exists and "migrate" is "0", to Horses when any horse exists, and otherwise
 * to ParentSelector.
 */
using UnityEngine;
using System.Collections.Generic;

public class SyncScript : MonoBehaviour
{

	public GameObject parentContainerHolder;
	// Use this for initialization
	void Start ()
	{

		DSGlobals.ShowLogoutSyncDialogBox();

	}

	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void checkSyncScript ()
	{
		// Gets horseCount.
		var horseList = DQData.getHorseList ();
		int horseCount = 0;
		if (horseList != null) {
			horseCount = horseList.Count;
		}
		
		string path = DQData.GetOldDocumentsPath () + "profiles/profile.xml";
		string migrateStatus = string.Empty;

		Dictionary<string, string> userData = DQData.getUdata ();
		// A missing "migrate" key leaves null, which skips the migration branch.
		userData.TryGetValue ("migrate", out migrateStatus);

		if (System.IO.File.Exists (path) && migrateStatus == "0") {
			
			SceneLoader.LoadLevel ("MigrateData");
			Debug.Log ("Migrate Data");
		} else if (horseCount > 0) {
			SceneLoader.LoadLevel ("Horses");
			Debug.Log ("Horses scene");
		} else {
			SceneLoader.LoadLevel ("ParentSelector");
			Debug.Log ("ParentSelector Scene");
		}

	}


}
