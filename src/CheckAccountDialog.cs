/*
 * Acts as a start-up step that picks the first scene. When enabled, it disables every collider
 * except active ones tagged tagPopup. Three seconds after Start, it loads MigrateData, Horses or
 * ParentSelector according to the saved profile state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CheckAccountDialog : MonoBehaviour {
	// Use this for initialization
	IEnumerator Start () {
		
		// Start runs as a coroutine, so the dialog stays visible for three seconds before the
		// scene changes.
		yield return new WaitForSeconds(3);
		checkSyncScript();
	}
	
	void OnEnable(){
		FreezeColliders(true);
	}

	// Update is called once per frame
	void Update () {
	}
	
	void checkSyncScript(){
		List<Dictionary<string,string>> horselist = DQData.getHorseList();
		int totalHorse = 0;
		// A null horse list counts as zero horses.
		if(horselist!=null){
			totalHorse = horselist.Count;
		}
		
		// Migration runs only when the old profile file exists and the user's "migrate" value is
		// exactly "0". A missing key leaves data null, which skips migration.
		string oldProfileXml = DQData.GetOldDocumentsPath()+"profiles/profile.xml";
		string data = string.Empty;
		Dictionary<string,string> getUserData = DQData.getUdata();
		getUserData.TryGetValue("migrate",out data);
		if(System.IO.File.Exists(oldProfileXml)&&data=="0")
		{
			SceneLoader.LoadLevel("MigrateData");
			Debug.Log("Migrate Data");
		}
		else{
			// Without migration, players with at least one horse go to Horses, and those with none
			// go to ParentSelector.
			if(totalHorse > 0){
				SceneLoader.LoadLevel("Horses");
				Debug.Log("Horses scene");
			}else{
				SceneLoader.LoadLevel("ParentSelector");
				Debug.Log("ParentSelector Scene");
			}
		}
	}
	
	/// <summary>
	/// Here true means freeze. DialogBox.FreezeColliders uses the opposite sense, where true
	/// enables colliders.
	/// </summary>
	void FreezeColliders(bool isFreeze){
		//disable all colliders
        var colliders = FindObjectsOfType(typeof(Collider)) as Collider[];
        foreach (var col in colliders){
			if(col.tag == "tagPopup" && col.transform.gameObject.activeInHierarchy)
            {
                col.enabled = true;
            }
            else
            {
                col.enabled = !isFreeze;
            }

        }
	}
}
