/*
 * Blocks input behind a popup and, five seconds after start, sends the player to the next scene.
 * Enabling it disables every collider except active ones tagged tagPopup. checkSyncScript then
 * applies the same rules as GameInitializer's delayed loader to choose MigrateData, Horses or
 * ParentSelector.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class SyncDialog : MonoBehaviour 
{
	
	// Use this for initialization
	private IEnumerator Start () 
	{
		yield return new WaitForSeconds(5);
		
		this.checkSyncScript();
	}
	
	private void OnEnable()
	{
		FreezeColliders(true);
	}
	
	// Update is called once per frame
	private void Update () 
	{	 
	
	}
	
	private void checkSyncScript()
	{
		List<Dictionary<string, string>> horsesList = DQData.getHorseList();
		int horseCount = 0;
		if (horsesList != null)
			horseCount = horsesList.Count;
		string directoryPath = DQData.GetOldDocumentsPath() + "profiles/";
		
		if (Directory.Exists(directoryPath))
		{
			String path 				= 	DQData.GetOldDocumentsPath() + "profiles/profile.xml";
			string 					migrated = 	string.Empty;
			Dictionary<string, string> 	userdata  =  DQData.getUdata();
			// A missing "migrate" key leaves migrated null, which does not equal "0", so the data
			// counts as already migrated.
			userdata.TryGetValue("migrate", out migrated);		
			if(File.Exists(path) && migrated == "0")
			{
				SceneLoader.LoadLevel("MigrateData");
				Debug.Log("Migrate Data");
			}
			else if (horseCount > 0)
			{
				SceneLoader.LoadLevel("Horses");
				Debug.Log("Horses scene");
			}
			else
			{
				SceneLoader.LoadLevel("ParentSelector");
				Debug.Log("ParentSelector Scene");
			}
		}
		else if (horseCount > 0)
		{
			SceneLoader.LoadLevel("Horses");
			Debug.Log("Horses scene");
		}
		else
		{
			SceneLoader.LoadLevel("ParentSelector");
			Debug.Log("ParentSelector Scene");
		}
	}	// end of checkSyncScript
	

	

	
	/// <summary>
	/// Freezes the colliders.
	/// </summary>
	/// <param name="isFreeze">If set to <c>true</c> is freeze.</param>
	private void FreezeColliders(bool isFreeze)
	{
		//This will freeze all the collider objects including popups.
		Collider[] colliders = FindObjectsOfType(typeof(Collider)) as Collider[];
		// FindObjectsOfType returns only active objects, so colliders on inactive objects keep
		// their current state.
		foreach (Collider col in colliders){
			if(col.tag == "tagPopup" && col.transform.gameObject.activeInHierarchy){
				col.enabled = true;
			} else {
				col.enabled = !isFreeze;
			}
		}
	}// end of FreezeColliders
	
}// end of class
