/*
 * Keeps one scene-surviving listener for Google Play Games services through the Prime31 plugin. It
 * signs the player in silently, then reconciles the local UserData.xml and Career.xml with two
 * cloud snapshots named "state_data" and "career_data". After a successful sign-in it waits three
 * seconds and requests both snapshots. loadSnapshotSucceededEvent collects them in instance
 * fields, and once both have arrived, processXMLFiles compares playerID and updateCount to decide
 * whether the cloud overwrites local files or local files are uploaded. Separately,
 * CheckCloudEnable either schedules an upload every five minutes or, when not signed in, chooses a
 * scene through checkFailedLogin.
 */
using UnityEngine;
using System.Text;
using System.Collections;
using System;
using Prime31;
using System.Xml;
using System.IO;
using System.Collections.Generic;


public class PlayGameServicesEventListener : MonoBehaviour
{
		/// <summary>
		/// Single persistent listener; a second copy created by reloading a scene destroys the
		/// stored one in Awake and takes its place.
		/// </summary>
		private static PlayGameServicesEventListener instance;
		/// <summary>
		/// Hold the two snapshot payloads between their separate load callbacks; both are set back
		/// to null after processXMLFiles runs.
		/// </summary>
		private string state_data, career_data;
		bool state_received = false, 
			career_received = false;
	
		void Awake ()
		{
			// When an instance already exists, the older object is destroyed and this one is
			// stored and kept in its place.
			if (instance != null)
				Destroy (instance.gameObject);
			// The older object's OnDisable runs as it is destroyed and removes its handlers, so
			// only this instance goes on answering GPGManager events.
			DontDestroyOnLoad (transform.gameObject);
			instance = this;
		}
		// Subscribe to events from GPGManager
		void Start ()
		{							
				// Each handler added here has a matching removal in OnDisable; any new
				// subscription needs both.
				GPGManager.authenticationSucceededEvent += AuthenticationSucceededEvent;
				GPGManager.authenticationFailedEvent += AuthenticationFailedEvent;
				GPGManager.userSignedOutEvent += UserSignedOutEvent;
				GPGManager.reloadDataForKeySucceededEvent += ReloadDataForKeySucceededEvent;
				GPGManager.reloadDataForKeyFailedEvent += ReloadDataForKeyFailedEvent;
				GPGManager.loadSnapshotFailedEvent += loadSnapshotFailedEvent;
				GPGManager.loadSnapshotSucceededEvent += loadSnapshotSucceededEvent;
				PlayGameServices.enableDebugLog (true);
				PlayGameServices.setWelcomeBackToastSettings (GPGToastPlacement.TopCenter, 0);
				PlayGameServices.setAchievementToastSettings (GPGToastPlacement.TopCenter, 0);
				// Login without Asking
				PlayGameServices.attemptSilentAuthentication ();
				
				// Check if user is signed in, if not force them to sign in.
				StartCoroutine (CheckCloudEnable ());
		}

		// Remove all event handlers
		void OnDisable ()
		{
				GPGManager.authenticationSucceededEvent -= AuthenticationSucceededEvent;
				GPGManager.authenticationFailedEvent -= AuthenticationFailedEvent;
				GPGManager.userSignedOutEvent -= UserSignedOutEvent;
				GPGManager.reloadDataForKeySucceededEvent -= ReloadDataForKeySucceededEvent;
				GPGManager.reloadDataForKeyFailedEvent -= ReloadDataForKeyFailedEvent;
				GPGManager.loadSnapshotFailedEvent -= loadSnapshotFailedEvent;
				GPGManager.loadSnapshotSucceededEvent -= loadSnapshotSucceededEvent;
		}

		void SignInUser ()
		{				
				PlayGameServices.authenticate ();
		}

		#region event subscribers

		void AuthenticationSucceededEvent (string e)
		{
				// processXMLFiles compares this id with the playerID stored in the XML files.
				// cloudSaving "1" keeps CheckCloudEnable and checkFailedLogin from offering the
				// enable dialog, which they show only for "0".
				GameInitializer.playerID = e;
				GameInitializer.signedIn = true;
				DQData.UpdateUsersData ("cloudSaving", "1", "string");
				StartCoroutine (checkLatestDataFileDelay ());					
		}

		void AuthenticationFailedEvent (string error)
		{
				Debug.Log ("Authentication Failed with error " + error);
		}

		void UserSignedOutEvent ()
		{
				Debug.Log ("Google Play Game Services Signed Out");
				// Setting cloudSaving back to "0" lets the reminder dialog appear again once the
				// stored reminder time has passed; play then restarts from the "Initializer"
				// scene.
				GameInitializer.signedIn = false;
				DQData.UpdateUsersData ("cloudSaving", "0", "string");			
				SceneLoader.LoadLevel ("Initializer");
		}

		void ReloadDataForKeySucceededEvent (string e)
		{								
				// The two ifs form one condition: player info is fetched only while signed in with
				// a non-empty player id, and only for the local-player key.
				if (GameInitializer.signedIn && !string.IsNullOrEmpty (GameInitializer.playerID)) 
				if (e == "GPGModelLocalPlayerKey") {										
					GetLocalPlayerInfo ();			
				} 
		}

		void ReloadDataForKeyFailedEvent (string e)
		{		
		}

		void UpdateCloudDataForKeySucceededEvent (int i, string e)
		{
		}
	
		void LoadCloudDataForKeySucceededEvent (int i, string e)
		{
		}
	
		public void GetLocalPlayerInfo ()
		{
				GameInitializer.player = PlayGameServices.getLocalPlayerInfo ();
				GameInitializer.playerName = GameInitializer.player.name;
				// The avatar downloads in the background; GameInitializer.userPhoto keeps its old
				// value unless the download finishes without an error.
				StartCoroutine (LoadUserPhoto (GameInitializer.player.avatarUrl));
		}
	
		IEnumerator LoadUserPhoto (string photoURL)
		{	
				WWW www = new WWW (photoURL);
				yield return www;
					
				if (string.IsNullOrEmpty (www.error)) 
						GameInitializer.userPhoto = www.texture;
		}
	
		IEnumerator CheckCloudEnable ()
		{
				// Checks sign-in 5 seconds after Start; when signed in it waits 30 more seconds
				// before reading the cloud-saving setting.
				yield return new WaitForSeconds (5f);
				if (PlayGameServices.isSignedIn ()) {
						yield return new WaitForSeconds (30f);
						Dictionary<string, string> userdata = DQData.getUdata ();
						string cloudSaving = string.Empty; 				
						string checkCloudreminder = string.Empty;
						// A missing key leaves the out value null. cloudSavingReminder must hold a
						// date that DateTime.Parse accepts whenever cloudSaving is "0", or the
						// parse below throws.
						userdata.TryGetValue ("cloudSaving", out cloudSaving);		
						userdata.TryGetValue ("cloudSavingReminder", out checkCloudreminder);
						GameObject popupParent = UICamera.FindCameraForLayer (31).gameObject;
						
						if (cloudSaving == "0") {	
								if (DateTime.Now.Ticks > DateTime.Parse (checkCloudreminder).Ticks) {
										// The two strings name this class's SignInUser and
										// RemindMeLater methods. Showing the dialog ends the
										// coroutine, so this run schedules no repeating upload.
										DSGlobals.ShowMigrationDialogBox (popupParent, this.gameObject, "SignInUser", "RemindMeLater", MigrationDialog.Dialogs.Enable);
										yield break;			
								}							
						} 	

					Debug.Log ("Run Cloud Repeating");
					// InvokeRepeating finds the method by its name string, calling it first after
					// 300 seconds and then every 300 seconds.
					InvokeRepeating ("UploadXMLToCloudRepeating", 300, 300);			
				} else
				{
					// Not signed in after 5 seconds: checkFailedLogin picks the next scene without
					// any cloud data.
					checkFailedLogin ();
				}
		}
		
		void RemindMeLater ()
		{
				// The stored value becomes the time that CheckCloudEnable and checkFailedLogin
				// compare with DateTime.Now before offering the dialog again.
				string nextTime = DQData.CurrentSystemtimeAddDays (1);
				DQData.UpdateUsersData ("cloudSavingReminder", nextTime, "string");
		}

		
		IEnumerator checkLatestDataFileDelay ()
		{
				Debug.Log ("Wait seconds to checkLatestDataFile");
				yield return new WaitForSeconds (3f);
				checkLatestDataFile ();
		}	
		
		public void checkLatestDataFile ()
		{											
			 	Debug.Log ("check latest data file");					
				// The two loads answer separately, through loadSnapshotSucceededEvent or
				// loadSnapshotFailedEvent, and nothing is processed until both have succeeded.
				PlayGameServices.loadSnapshot ("state_data");
				PlayGameServices.loadSnapshot ("career_data");
		}

		// Cloud Check and Process
		void processXMLFiles (string data, string CloudCareer)
		{							
				// data is the cloud UserData text and CloudCareer the cloud Career text; either
				// can be null or empty.
				string id = string.Empty;
				string path = DQData.GetOldDocumentsPath (); 
				string target = path + "UserData.xml";
				string careerData = path + "Career.xml";
			
				// A null player id is compared and stored as "0", the same value treated below as
				// an unclaimed local file.
				if (GameInitializer.playerID == null) {
						id = "0";
				} else {
						id = GameInitializer.playerID;
				}
			
				Debug.Log ("Game Initializer ID: " + id);

				// Without a local UserData.xml, fresh user and career files are created and the
				// cloud text is not used.
				if (File.Exists (target)) {
						// With no cloud career a local one with progress is kept; only a missing one is
						// created.
						if ((CloudCareer == null || CloudCareer == string.Empty) && DQCareer.CheckCareerXMLExist () != 1) {
								Debug.Log ("Cloud Career is null");
								DQCareer.createUserCareerXML ();
						}
					
						// Together with the check above, this creates a missing local career file
						// whether or not the cloud sent one.
						bool localCareer = (DQCareer.CheckCareerXMLExist () == 1) ? true : false;
					
						if (!localCareer) {
								DQCareer.createUserCareerXML ();
						}
					
						// Empty cloud state keeps local data and uploads it. If the local playerID
						// belongs to another account (not empty, not "0", not the signed-in id),
						// both files are recreated first: file id "A" with signed-in id "B" starts
						// fresh.
						if (data == null || data == string.Empty) {
						 	Dictionary<string, string> userdata = DQData.getUdata ();
							string updateCount = string.Empty; 				
							string playerID = string.Empty;
							userdata.TryGetValue ("updateCount", out updateCount);
							userdata.TryGetValue ("playerID", out playerID);
						
								Debug.Log ("New User does not own this xml");																			
								if (playerID != id && playerID != "0" && !string.IsNullOrEmpty (playerID)) {
										Debug.Log ("PlayerID != to LoginPlayerID.. Creating New XML ");
										DQData.createUserXML ();
										DQCareer.createUserCareerXML ();
								} 

								UploadXMLToCloud ();
								SelectaScene ();															
						} else {
								// The cloud text is written to CloudUserData.xml so that
								// getUdataBackupCloud can read its updateCount and playerID.
								string cloudTarget = path + "CloudUserData.xml";
								StreamWriter writer = File.CreateText (cloudTarget);
								writer.WriteLine (data);		
								writer.Close ();									
							
								Dictionary<string, string> cloudUserdata = DQData.getUdataBackupCloud ("CloudUserData");
								string Cloudupdatecount = string.Empty; 				
								string Cloudplayerid = string.Empty;
								cloudUserdata.TryGetValue ("updateCount", out Cloudupdatecount);
								cloudUserdata.TryGetValue ("playerID", out Cloudplayerid);
																																 				
								Dictionary<string, string> localUserdata = DQData.getUdata ();
								string localupdateCount = string.Empty; 				
								string localplayerID = string.Empty;
								localUserdata.TryGetValue ("updateCount", out localupdateCount);
								localUserdata.TryGetValue ("playerID", out localplayerID);
							
							// Unclaimed local data, with playerID "0" or empty, is first given the
							// signed-in id; the values already read above do not change.
							if (localplayerID == "0" || localplayerID == string.Empty) {
								DQData.UpdateUsersData("playerID", id, "string");
								// Cloud data without an updateCount or a playerID loses to local
								// data, which is uploaded instead.
								if (Cloudupdatecount == null || Cloudupdatecount == string.Empty) {
									 	Debug.Log ("1. Data Cloud Update is null");
								 		UploadXMLToCloud();
										DSGlobals.ShowCheckingAccountDialogBox();
								} else if (data == null || data == string.Empty) {
									 UploadXMLToCloud();
									 DSGlobals.ShowCheckingAccountDialogBox();													
								} else if (Cloudplayerid == null || Cloudplayerid == string.Empty) {
									UploadXMLToCloud();
									DSGlobals.ShowCheckingAccountDialogBox();
								} else if (int.Parse (localupdateCount) < int.Parse (Cloudupdatecount)) {
										   writer = File.CreateText (target);
										   writer.WriteLine (data);		
										   writer.Close ();
										   Debug.Log ("Overwrite local file data 1");															
										   DQData.UpdateUsersData ("DateCloudUpdate", DQData.getCurrentSystemtime (), "string");			
										   DQData.UpdateUsersData ("updateCount", "1", "int"); 
										   writer = File.CreateText (careerData);
										   writer.WriteLine (CloudCareer);		
										   writer.Close ();	
										   DSGlobals.ShowSyncDialogBox();											   
								} else {
										Debug.Log ("1. Upload XML to Cloud");
									 	UploadXMLToCloud ();
									 	DSGlobals.ShowCheckingAccountDialogBox();	
								}																										 
							} else {										
								// Local data owned by an account other than the signed-in one is
								// replaced by the cloud copy, whatever the update counts are.
								if (!(id == localplayerID)) {
									writer = File.CreateText(target);					
									writer.WriteLine (data);		
									writer.Close ();
									Debug.Log ("Overwrite local file data 2");		
									DQData.UpdateUsersData("DateCloudUpdate", DQData.getCurrentSystemtime (), "string");	
									DQData.UpdateUsersData ("updateCount", "1", "int"); 
									writer = File.CreateText (careerData);
									writer.WriteLine (CloudCareer);		
									writer.Close ();	
									DSGlobals.ShowSyncDialogBox();												
									Debug.Log ("Create User XML from listener, load to initializer");	
								} else if (Cloudupdatecount == null || Cloudupdatecount == string.Empty) {
										Debug.Log ("2. Date Cloud Update is null");	
									 	UploadXMLToCloud();											
										DSGlobals.ShowCheckingAccountDialogBox();
								} else if (data == null || data == string.Empty) {
									 UploadXMLToCloud();		
									 DSGlobals.ShowCheckingAccountDialogBox();	
								} else if (int.Parse (localupdateCount) < int.Parse (Cloudupdatecount)) {
										   writer = File.CreateText (target);
										   writer.WriteLine (data);		
										   writer.Close ();
										   Debug.Log ("Overwrite local file data 3");			 
										   DQData.UpdateUsersData ("DateCloudUpdate", DQData.getCurrentSystemtime (), "string"); 
										   DQData.UpdateUsersData ("updateCount", "1", "int"); 					
										   writer = File.CreateText (careerData);
										   writer.WriteLine (CloudCareer);		
										   writer.Close ();	
										   DSGlobals.ShowSyncDialogBox();
								} else {
										Debug.Log ("2. Upload XML to Cloud");										 
									 	UploadXMLToCloud ();							
									 	DSGlobals.ShowCheckingAccountDialogBox();
								}										
							}
						}
				} else {
						DQData.createUserXML ();
						DQCareer.createUserCareerXML ();
						SceneLoader.LoadLevel ("initializer");
					Debug.Log ("Create User XML from listener, load to initializer");
				}		
		}
		// Update Cloud Data
		public static void UploadXMLToCloud ()
		{						
				// Does nothing unless the player is signed in and UserData.xml exists. Being
				// static, it can be called without a listener instance.
				if (PlayGameServices.isSignedIn ()) {
						string path = DQData.GetOldDocumentsPath ();
						string target = path + "UserData.xml";
						string careerXML = path + "Career.xml";
						
						// Store XML Data
						XmlDocument xmlDoc = new XmlDocument (); 
						XmlDocument xmlDocCareer = new XmlDocument ();
					
						if (File.Exists (target)) {		
								string currentSystemTime = DQData.getCurrentSystemtime ();
								DQData.UpdateUsersData ("DateCloudUpdate", currentSystemTime, "string"); 
								DQData.UpdateUsersData ("isSync", "1", "string"); 
								xmlDoc.Load (target);
								string xmldata = xmlDoc.InnerXml;								

								if (DQCareer.CheckCareerXMLExist () != 1)
										DQCareer.createUserCareerXML ();
								xmlDocCareer.Load (careerXML);
								string xmlCareerdata = xmlDocCareer.InnerXml;

								// Both snapshots are encoded with Encoding.Default, the same
								// encoding loadSnapshotSucceededEvent decodes with. A server-side
								// conflict keeps the most recently modified version.
								PlayGameServices.saveSnapshot ("state_data", true, System.Text.Encoding.Default.GetBytes (xmldata), "game state", GPGSnapshotConflictPolicy.MostRecentlyModified);																
								PlayGameServices.saveSnapshot ("career_data", true, System.Text.Encoding.Default.GetBytes (xmlCareerdata), "career state", GPGSnapshotConflictPolicy.MostRecentlyModified);															
						}														
				}
		}
		
		// Repeating Upload Data Cloud
		void UploadXMLToCloudRepeating ()
		{		
				// In any scene listed here, the timed upload is skipped for this tick and checked
				// again on the next one.
				string[] loadedLevelName = new string[]{"m-betty-lamar", "m-carlyle-classic", "m-royal-baron", "m-johnwhitney-stakes", "m-ocala-oaks", "m-derby-cup", "GoogleTestFinal", "GoogleLeaderboard", "GoogleOtherTesting", "MigrateData", "QWOP", "SWIPE", "Lobby", "LobbyOnline", "LobbyRoom"};
				int arryLength = loadedLevelName.Length;
				for (int i = 0; i < arryLength; i++) {
					if (Application.loadedLevelName == loadedLevelName [i]) {
						return;
					} 									
				}
			
				// The rest matches UploadXMLToCloud, plus a log line after both saves are
				// requested.
				if (PlayGameServices.isSignedIn ()) {
						string path = DQData.GetOldDocumentsPath ();
						string target = path + "UserData.xml";
						string careerXML = path + "Career.xml";
						
						// Store XML Data
						XmlDocument xmlDoc = new XmlDocument (); 
						XmlDocument xmlDocCareer = new XmlDocument ();
					
						if (File.Exists (target)) {		
								string currentSystemTime = DQData.getCurrentSystemtime ();
								DQData.UpdateUsersData ("DateCloudUpdate", currentSystemTime, "string"); 
								DQData.UpdateUsersData ("isSync", "1", "string"); 
								xmlDoc.Load (target);
								string xmldata = xmlDoc.InnerXml;	

								if (DQCareer.CheckCareerXMLExist () != 1)
										DQCareer.createUserCareerXML ();
								xmlDocCareer.Load (careerXML);
								string xmlCareerdata = xmlDocCareer.InnerXml;

								PlayGameServices.saveSnapshot ("state_data", true, System.Text.Encoding.Default.GetBytes (xmldata), "game state", GPGSnapshotConflictPolicy.MostRecentlyModified);						
								PlayGameServices.saveSnapshot ("career_data", true, System.Text.Encoding.Default.GetBytes (xmlCareerdata), "career state", GPGSnapshotConflictPolicy.MostRecentlyModified);
								Debug.Log ("Repeating: Save to Cloud Successful");
						}
				}
		}
		
		
		void checkFailedLogin ()
		{
				// A null horse list counts as zero horses, which leads to ParentSelector.
				List<Dictionary<string, string>> currentHorseList = DQData.getHorseList ();			
				int HorseListCount = 0;
				if (currentHorseList != null) {
						HorseListCount = currentHorseList.Count;
				}
				
				string RestoreProfileInfoPath = DQData.GetOldDocumentsPath () + "profiles/" ;					
					
				// Only when the profiles folder exists under the old documents path are migration
				// and the cloud reminder considered; otherwise the choice is just Horses or
				// ParentSelector.
				if (Directory.Exists(RestoreProfileInfoPath)) {					
						string Profiletarget = DQData.GetOldDocumentsPath () + "profiles/profile.xml";
				
						Dictionary<string, string> userdata = DQData.getUdata ();
						string CheckMigrateStatus = string.Empty; 				
						string cloudSaving = string.Empty; 				
						string checkCloudreminder = string.Empty;
						userdata.TryGetValue ("migrate", out CheckMigrateStatus);
						userdata.TryGetValue ("cloudSaving", out cloudSaving);		
						userdata.TryGetValue ("cloudSavingReminder", out checkCloudreminder);
				
						// Migration runs only when profile.xml exists and the migrate flag is
						// exactly "0".
						if (File.Exists (Profiletarget) && CheckMigrateStatus == "0") {
							SceneLoader.LoadLevel ("MigrateData");
							Debug.Log ("Migrate Data");							
						} else { 
							
							if (cloudSaving == "0") {	
								// Same reminder test as CheckCloudEnable, but the later option
								// here is RemindMeLaterForced. Returning leaves the scene choice
								// to the dialog's callbacks.
								if (DateTime.Now.Ticks > DateTime.Parse (checkCloudreminder).Ticks) {
										GameObject popupParent = UICamera.FindCameraForLayer (31).gameObject;
										
										DSGlobals.ShowMigrationDialogBox (popupParent, this.gameObject, "SignInUser", "RemindMeLaterForced", MigrationDialog.Dialogs.Enable);
										return;								
								} 					
							} 
							
							if (HorseListCount > 0) {
									SceneLoader.LoadLevel ("Horses");
							}
							else {
									SceneLoader.LoadLevel ("ParentSelector");	
							}
						}													
				} else {
						if (HorseListCount > 0) {
								SceneLoader.LoadLevel ("Horses");
						}
						else {		
								SceneLoader.LoadLevel ("ParentSelector");								
						}	
				}
		}	
		
		void SelectaScene ()
		{
				// Same horse-count routing as the end of checkFailedLogin; it is used after an
				// upload when the cloud state was empty.
				List<Dictionary<string, string>> currentHorseList = DQData.getHorseList ();			
				int HorseListCount = 0;
				if (currentHorseList != null) {
						HorseListCount = currentHorseList.Count;
				}
				
				if (HorseListCount > 0) {
						SceneLoader.LoadLevel ("Horses");
				}
				else {		
						SceneLoader.LoadLevel ("ParentSelector");								
				}	

		}
	
		void RemindMeLaterForced ()
		{
				// Besides postponing the reminder as RemindMeLater does, this loads the scene that
				// checkFailedLogin skipped when it returned for the dialog.
				string nextTime = DQData.CurrentSystemtimeAddDays (1);
				DQData.UpdateUsersData ("cloudSavingReminder", nextTime, "string");			
								
				List<Dictionary<string, string>> currentHorseList = DQData.getHorseList ();			
				int HorseListCount = 0;
				if (currentHorseList != null) {
						HorseListCount = currentHorseList.Count;
				}
				
				if (HorseListCount > 0) {
						SceneLoader.LoadLevel ("Horses");
				}
				else {		
						SceneLoader.LoadLevel ("ParentSelector");								
				}														
		}
	
		void loadSnapshotSucceededEvent (GPGSnapshot snapshot)
		{					
				Debug.Log ("loadSnapshotSucceededEvent");				
				// Decoded with Encoding.Default, the encoding the upload methods use for the
				// snapshot bytes.
				string retrievedString = System.Text.Encoding.Default.GetString (snapshot.snapshotData);
				Debug.Log (string.Format ("Received snapshot {0} with length {1}", snapshot.metadata.name, retrievedString.Length));
				// A snapshot with any other name changes neither field, but it still reaches the
				// check below.
				if (snapshot.metadata.name == "state_data") {
						state_received = true;
						state_data = retrievedString;	
				} else if (snapshot.metadata.name == "career_data") {
					career_received = true;
					career_data = retrievedString;
				}

				// Runs once both snapshots have arrived, even if either is empty; then both are
				// forgotten, so the next load waits for both again.
				if (!string.IsNullOrEmpty (state_data) && !string.IsNullOrEmpty (career_data) || (state_received && career_received)) {					
						Debug.Log("Data to process Jockey: " + state_data);
						Debug.Log("Data to process Career: " + career_data);	
						processXMLFiles (state_data, career_data);
						state_received = career_received = false;
						state_data = career_data = null;
				}						
		}
	
		void loadSnapshotFailedEvent (string error)
		{								
				// Any failed snapshot load falls back to the scene routing in checkFailedLogin.
				Debug.Log ("loadSnapshotFailedEvent: " + error);
				checkFailedLogin ();
		}

		#endregion	
}
