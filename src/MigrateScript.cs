/*
 * Decides the first scene at start-up. When an old profile file exists and the "migrate" flag is
 * still "0", it shows a dialog whose Yes and No buttons call DisplayMyBoxYes and DisplayMyBoxNo on
 * this object by name. Otherwise it goes to Horses when the player owns horses and to
 * ParentSelector when not. The flag is set to "1" after a successful migration and to "2" when
 * migration is declined.
 */
using UnityEngine;
using System.Collections.Generic;

public class MigrateScript : MonoBehaviour
{

	public GameObject parentContainerHolder;
	// Use this for initialization
	void Start ()
	{
		checkOldData ();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void checkOldData ()
	{
		// Gets horseCount.
		var horseList = DQData.getHorseList ();
		int horseCount = 0;
		if (horseList != null) {
			horseCount = horseList.Count;
		}
		
		string path = DQData.GetOldDocumentsPath () + "profiles/profile.xml";
		string migrateStatus = string.Empty;
		string cloudData = string.Empty;
		string cloudReminder = string.Empty;

		Dictionary<string, string> userData = DQData.getUdata ();
		// TryGetValue leaves migrateStatus null when the key is missing, and the dialog is then
		// never shown.
		userData.TryGetValue ("migrate", out migrateStatus);
		userData.TryGetValue ("cloudSaving", out cloudData);
		userData.TryGetValue ("cloudSavingReminder", out cloudReminder);

		Debug.Log ("Cloud Saving: " + cloudData);

		if (System.IO.File.Exists (path) && migrateStatus == "0") {

			// The handler names are passed as strings, so renaming those methods breaks the dialog
			// buttons.
			DSGlobals.ShowMigrationDialogBox(parentContainerHolder, this.gameObject, "DisplayMyBoxYes", "DisplayMyBoxNo",MigrationDialog.Dialogs.StartOver);

		} else if (horseCount > 0) {
			SceneLoader.LoadLevel ("Horses");
		} else {
			SceneLoader.LoadLevel ("ParentSelector");
		}

	}

	public void DisplayMyBoxYes ()
	{

		string result = DQData.migrateOldDataFiles ();
		// Horses are counted after migrating, so migrated horses decide which scene comes next.
		var horseList = DQData.getHorseList ();
		int horseCount = 0;
		if (horseList != null) {
			horseCount = horseList.Count;
		}

		// The game goes on to the player's horses or to breeding, also when nothing was migrated.
		if (result == "success")
			DQData.UpdateUsersData ("migrate", "1", "string");

		if (horseCount > 0) {
            SceneLoader.LoadLevel("Horses");
		} else {
			SceneLoader.LoadLevel ("ParentSelector");
		}
	}

	public void DisplayMyBoxNo ()
	{

		// Storing "2" keeps checkOldData from offering migration again.
		DQData.UpdateUsersData ("migrate", "2", "string");

		// Gets horseCount.
		var horseList = DQData.getHorseList ();
		int horseCount = 0;
		if (horseList != null) {
			horseCount = horseList.Count;
		}

		if (horseCount > 0) {
            SceneLoader.LoadLevel("Horses");
            Debug.Log("Horses scene");
        } else {
            SceneLoader.LoadLevel("ParentSelector");
            Debug.Log("ParentSelector Scene");
        }
        
        Debug.Log("Click NEW ACCOUNT");
	}

}
