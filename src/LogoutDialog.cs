/*
 * Logs the player out of Google Play Games after uploading the saved user data and career XML as
 * cloud snapshots, then returns to the Initializer scene. Start launches the LogOut coroutine,
 * which calls checkLogoutData, waits, signs out and polls until sign-out completes. While the
 * dialog is enabled, other colliders are frozen and snapshot results are logged.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System.Text;
using System.Xml;
using System.IO;


public class LogoutDialog : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		StartCoroutine(LogOut());
	}
	
	void OnEnable()
	{
		FreezeColliders (true);
		// Subscribed here and removed in OnDisable, so results that arrive after the dialog is
		// disabled are not logged.
		Prime31.GPGManager.saveSnapshotFailedEvent += saveSnapshotFailedEvent;		
		Prime31.GPGManager.saveSnapshotSucceededEvent += saveSnapshotSucceededEvent;	
	}
	
	void OnDisable()
	{
		FreezeColliders (false);
		Prime31.GPGManager.saveSnapshotFailedEvent -= saveSnapshotFailedEvent;
		Prime31.GPGManager.saveSnapshotSucceededEvent -= saveSnapshotSucceededEvent;
	}
	
	void OnLevelWasLoaded () 
	{
		Destroy(gameObject);
	}
	
	public static void checkLogoutData()
	{
		Prime31.GPGPlayerInfo currentUser = Prime31.PlayGameServices.getLocalPlayerInfo();
		string signedInPlayerID = currentUser.playerId;
		
		string docPath = DQData.GetOldDocumentsPath();
		string xmlFile = docPath + "UserData.xml";
		string xmlCareer = docPath + "Career.xml";
		Debug.Log ("Upload Data to cloud:" + signedInPlayerID);
		// Nothing is uploaded unless UserData.xml exists in the old documents folder.
		if(File.Exists(xmlFile))
		{
			Dictionary<string, string> udata = DQData.getUdata ();
			string updateCount = string.Empty,playerID=string.Empty;
			udata.TryGetValue("updateCount", out updateCount);
			udata.TryGetValue("playerID", out playerID);
			// A stored playerID of "0" is claimed by the signed-in player, so the upload below
			// goes ahead.
			if(playerID=="0"){ DQData.UpdateUsersData ("playerID", signedInPlayerID, "string"); playerID=signedInPlayerID;}
			// Data stored under a different player ID is not uploaded.
			if(signedInPlayerID == playerID)
			{
				XmlDocument doc = new XmlDocument();
				XmlDocument careerDoc = new XmlDocument();
				
				string dateUpdated = DQData.getCurrentSystemtime();
				DQData.UpdateUsersData("DateCloudUpdate", dateUpdated, "string");
				DQData.UpdateUsersData("isSync", "1", "string");
				doc.Load(xmlFile);
				string inforStatus = doc.InnerXml;
				
				// A missing career is created, as the cloud check does, so the logout goes on.
				if (DQCareer.CheckCareerXMLExist() != 1)
					DQCareer.createUserCareerXML();
				careerDoc.Load(xmlCareer );
				string inforCareer = careerDoc.InnerXml;	

				// Both documents are sent as bytes in the platform default encoding. When saves
				// conflict, the most recently modified snapshot wins.
				Prime31.PlayGameServices.saveSnapshot("state_data", true, Encoding.Default.GetBytes(inforStatus), "game state", Prime31.GPGSnapshotConflictPolicy.MostRecentlyModified);
				Prime31.PlayGameServices.saveSnapshot("career_data", true, Encoding.Default.GetBytes(inforCareer), "career state", Prime31.GPGSnapshotConflictPolicy.MostRecentlyModified);
				
			}
		}
	}
	
	private IEnumerator LogOut()
	{
        DQData.UpdateUsersData("cloudSaving", "0", "string");
        if (Prime31.PlayGameServices.isSignedIn())
		{
			checkLogoutData();
			// The wait lets the snapshot saves started above run before signOut is called; their
			// outcome is only logged.
			yield return new WaitForSeconds(5.0f);
			Prime31.PlayGameServices.signOut();
		
			// Polls once a second, and the scene changes only after the player reports signed out.
			while(Prime31.PlayGameServices.isSignedIn())
			{
				yield return new WaitForSeconds(1.0f);
			}
		}

		// Reached directly when the player was not signed in.
		SceneLoader.LoadLevel ("Initializer");
	}
	
	private void FreezeColliders(bool isFreeze)
	{
		Collider[] cols = (Collider[])FindObjectsOfType(typeof(Collider));
		foreach(Collider col in cols)
		{
			if (col.tag == "tagPopup" && col.transform.gameObject.activeInHierarchy == true)
			{
				col.enabled = true;
			}
			else
			{
				col.enabled = !isFreeze;
			}
		}
	}
	
	
	void saveSnapshotSucceededEvent()
	{
		Debug.Log("Save to Server Successful");
	}
	void saveSnapshotFailedEvent(string error)
	{
		Debug.Log("saveSnapshotFailedEvent: " + error );
	}
	
	

}
