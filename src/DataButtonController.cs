/*
 * Drives a test screen of buttons for Google Play Games sign-in, leaderboards, cloud snapshots and
 * the game's local XML save data. Every button shares OnClick, which compares the GameObject's
 * name against a fixed set of strings and runs the matching block. Most blocks call DQData or
 * DQCareer and push a readable summary into ServiceDataHolder.ChangeDataDetails for display. Cloud
 * saving is a round trip: SaveToCloud uploads the local UserData XML as the "state_data" snapshot,
 * and a later load of that snapshot arrives in loadSnapshotSucceededEvent, which writes it back
 * over the local file. The snapshot handlers are attached in OnEnable and detached in OnDisable,
 * so results are only received while the component is enabled.
 */
using UnityEngine;
using Prime31;
using System.Xml;
using System.Collections.Generic;
using System.IO;
using System.Text;

[System.Serializable]
public class DataButtonController : MonoBehaviour
{
    /// <summary>
    /// Optional. When assigned, Start greys it out by setting isEnabled to false. The null check
    /// lets a scene leave it unassigned.
    /// </summary>
    public UIImageButton DisabledButton;

    public GameObject parentContainerHolder;

    //Initializing Global Vars
    string dataPath = "UserData";

    string defaultCoins = "5000";
    string defaultDiamonds = "10";
    //Init Coins End Here

    void Start()
    {
        if (DisabledButton != null)
        {
            DisabledButton.isEnabled = false;
        }
    }

    /// <summary>
    /// Subscribes to the static GPGManager snapshot events. Because they are static, each enable
    /// must be matched by the removal in OnDisable; otherwise re-enabling would add a second
    /// handler and every result would be handled twice.
    /// </summary>
    void OnEnable() {
        GPGManager.loadSnapshotFailedEvent += loadSnapshotFailedEvent;
        GPGManager.loadSnapshotSucceededEvent += loadSnapshotSucceededEvent;
        GPGManager.saveSnapshotFailedEvent += saveSnapshotFailedEvent;
        GPGManager.saveSnapshotSucceededEvent += saveSnapshotSucceededEvent;
    }


    /// <summary>
    /// Detaches the same four handlers, so a disabled or destroyed controller no longer rewrites
    /// the local file or the label when a snapshot result arrives.
    /// </summary>
    void OnDisable() {
        GPGManager.loadSnapshotFailedEvent -= loadSnapshotFailedEvent;
        GPGManager.loadSnapshotSucceededEvent -= loadSnapshotSucceededEvent;
        GPGManager.saveSnapshotFailedEvent -= saveSnapshotFailedEvent;
        GPGManager.saveSnapshotSucceededEvent -= saveSnapshotSucceededEvent;
    }

	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Every button with this script routes here, and the block that runs depends only on
    /// transform.name, so renaming a button in the scene changes what it does. The checks are
    /// separate if statements, not else-if, but all the names differ, so one click runs at most one
    /// block. A name that matches none of them only produces the log line.
    /// </summary>
    void OnClick()
    {
        string gameObjName = transform.name;

        Debug.Log(gameObjName);

        if (gameObjName == "LeaderboardsScene")
        {
            SceneLoader.LoadLevel("GoogleLeaderboard");
        }

        // Opens the same scene as LeaderboardsScene.
        if (gameObjName == "AchievmentScene")
        {
            SceneLoader.LoadLevel("GoogleLeaderboard");
        }

        if (gameObjName == "TestingScene")
        {
            SceneLoader.LoadLevel("GoogleTestFinal");
        }

        if (gameObjName == "OtherFunctions")
        {
            SceneLoader.LoadLevel("GoogleOtherTesting");
        }

        // Starts sign-in and then checks isSignedIn straight away. If sign-in has not completed by
        // then, checkUserifAuthenticated leaves the login label unchanged.
        if (gameObjName == "Login")
        {            
            PlayGameServices.authenticate();
            ServiceDataHolder.ChangeDataDetails("Authenticate");
            checkUserifAuthenticated();
        }

        // Signs out, updates both labels, then returns to the login scene.
        if (gameObjName == "Logout")
        {
            PlayGameServices.signOut();
            ServiceDataHolder.ChangeDataDetails("Logout");
            ServiceDataHolder.ChangeUserLogin("Logout Successful");
            SceneLoader.LoadLevel("GoogleLogin");
        }


        if (gameObjName == "GetPlayerInfo")
        {

            GPGPlayerInfo user = PlayGameServices.getLocalPlayerInfo();
            
            Debug.Log(user);
            
            // getLocalPlayerInfo returns null when not signed in; then nothing is shown.
            if (user != null)
            {
                ServiceDataHolder.ChangeDataDetails(user.ToString());

                // The profile image is requested only on Android and only when the player has an
                // avatar URL.
                if (Application.platform == RuntimePlatform.Android && user.avatarUrl != null)
                    PlayGameServices.loadProfileImageForUri(user.avatarUrl);
            }
        } 


        if (gameObjName == "CreateXML")
        {
            // A result of 1 means the user XML already exists; any other value triggers creation.
            int results = DQData.CheckUserXMLExist();

            if(results == 1){
            ServiceDataHolder.ChangeDataDetails("XML Already Exist");
            }else{
            ServiceDataHolder.ChangeDataDetails("XML Not Exist... Creating 1");
            DQData.createUserXML();
            
            
            }
			
        }
		
		
		 if (gameObjName == "CheckUserXML")
        {   
			// When the file is missing it is created, but the label is left unchanged and only a
			// log line is written.
			int results = DQData.CheckUserXMLExist();
						
			if(results == 1){
				List<Dictionary<string, string>> horseList;
				horseList = DQData.getHorseList();
				
				if(horseList.Count < 1){	
					ServiceDataHolder.ChangeDataDetails("No Horse Found, Please add new horse");
				
				}else{
					string result = string.Empty;
				
					// The arrays are sized to the horse count, so index x holds one horse's name
					// and its six stats.
					string[] hName = new string[horseList.Count];
					
					string[] starter = new string[horseList.Count];
					string[] endurance = new string[horseList.Count];
					string[] burst = new string[horseList.Count];
					string[] leader = new string[horseList.Count];
					string[] closer = new string[horseList.Count];
					string[] competitor = new string[horseList.Count];
					
					//CheckHorseList
					for(int x = 0; x < horseList.Count; x++)
					{
						
						// TryGetValue writes null when a key is missing. A missing "name" then
						// makes hName[x].ToString() below throw a NullReferenceException and stops
						// the click, while missing stats simply print as empty.
						horseList[x].TryGetValue("name", out hName[x]);						
						Debug.Log(hName[x]);
						
						Dictionary<string, string> horseDetails;
						
						// The stats come from a second lookup by name, not from the list entry,
						// and they use the stat_ prefixed keys.
						horseDetails = DQData.getHorseDetails(hName[x]);
						
						
						horseDetails.TryGetValue("stat_starter", out starter[x]);
						horseDetails.TryGetValue("stat_endurance", out endurance[x]);
						horseDetails.TryGetValue("stat_burst", out burst[x]);
						horseDetails.TryGetValue("stat_leader", out leader[x]);
						horseDetails.TryGetValue("stat_closer", out closer[x]);
						horseDetails.TryGetValue("stat_competitor", out competitor[x]);
						
						
						result += " \n " + hName[x].ToString() + " \n - Starter: " + starter[x] + 
												" \n - Endurance: " + endurance[x] + 
												" \n - Burst: " + burst[x] +
												" \n - Leader: " + leader[x] +
												" \n - Closer: " + closer[x] +
												" \n - Competitor: " + competitor[x] + "\n \n";
						
					}
				
					ServiceDataHolder.ChangeDataDetails("There are " + horseList.Count 
					                                    + " Horse(s) Found \n" + result);
				}


			}else{
			Debug.Log("XML Not Exist... Creating 1");
			
			DQData.createUserXML();
			
			
			}
            
        }
		
		
		
		 // Lists names only, without the per-horse detail lookup that CheckUserXML does, and
		 // without first checking that the XML exists.
		 if (gameObjName == "ListAllHorse")
        {
           List<Dictionary<string, string>> horseList;			
			horseList = DQData.getHorseList();
			
			if(horseList.Count < 1){	
				ServiceDataHolder.ChangeDataDetails("No Horse Found, Please add new horse");
			
			}else{
				string result = string.Empty;
			
				string[] hName = new string[horseList.Count];
				
				for(int x = 0; x < horseList.Count; x++)
				{
					
					horseList[x].TryGetValue("name", out hName[x]);
					
					Debug.Log(hName[x]);
					
					result += " \n " + hName[x].ToString();
					
				}
			
				ServiceDataHolder.ChangeDataDetails("There are " + horseList.Count 
				                                    + " Horse(s) Found \n" + result);
			
			}
			Debug.Log(horseList.Count);
        }
		
		
		 // The sire and dam listings differ only in the gender passed to getParentHorseList and
		 // GetHorseDataBreeding and in their messages. Keep both blocks in step when changing one.
		 if (gameObjName == "ParentHorseSire")
        {
           List<Dictionary<string, string>> horseList;			
			horseList = DQData.getParentHorseList("male");
			
			if(horseList.Count < 1){	
				ServiceDataHolder.ChangeDataDetails("No Male Parent Found, Please check XML");
			
			}else{
				string result = string.Empty;
			
				string[] hID = new string[horseList.Count];
				
				//CheckHorseList
				for(int x = 0; x < horseList.Count; x++)
				{	
					Debug.Log(x);					
					horseList[x].TryGetValue("id", out hID[x]);
					
					Dictionary<string, string> mlDetails;
					
					// The id must parse as an integer. A missing id leaves null, and int.Parse
					// then throws ArgumentNullException; a non-numeric id throws FormatException.
					// Either one stops the whole listing.
					mlDetails = DQData.GetHorseDataBreeding(int.Parse(hID[x]), "male");
				
					string mHName;
					string mStarter;
					string mEndurance;
					string mBurst;
					string mLeader;
					string mCloser;
					string mCompetitor;
					string mSkin;
					
					// The breeding details use plain keys such as starter and burst, unlike the
					// stat_ keys read from getHorseDetails.
					mlDetails.TryGetValue("name", out mHName);
					mlDetails.TryGetValue("starter", out mStarter);
					mlDetails.TryGetValue("endurance", out mEndurance);
					mlDetails.TryGetValue("burst", out mBurst);
					mlDetails.TryGetValue("leader", out mLeader);
					mlDetails.TryGetValue("closer", out mCloser);
					mlDetails.TryGetValue("competitor", out mCompetitor);
					mlDetails.TryGetValue("skin", out mSkin);
					
					
					result += "\n Name: " + mHName + 
					          "\n Skin: " + mSkin +
					          "\n Starter: " + mStarter +
					          "\n Endurance: " + mEndurance +
					          "\n Burst: " + mBurst +
					          "\n Leader: " + mLeader +
					          "\n Closer: " + mCloser +
					          "\n Competitor: " + mCompetitor + "\n\n";
					
				}
			
				ServiceDataHolder.ChangeDataDetails("There are " + horseList.Count 
				                                    + " Sire Horse(s) Found \n" + result);
				Debug.Log(horseList);
			}
        }
		
		 if (gameObjName == "ParentHorseDam")
        {
           List<Dictionary<string, string>> horseList;			
			horseList = DQData.getParentHorseList("female");
			
			if(horseList.Count < 1){	
				ServiceDataHolder.ChangeDataDetails("No Female Parent Found, Please check XML");
			
			}else{
				string result = string.Empty;
			
				string[] hID = new string[horseList.Count];
				
				for(int x = 0; x < horseList.Count; x++)
				{
					
					horseList[x].TryGetValue("id", out hID[x]);
					
					Dictionary<string, string> flDetails;
					
					// The same int.Parse rule as in the sire block applies to each dam id.
					flDetails = DQData.GetHorseDataBreeding(int.Parse(hID[x]), "female");
				
					string mHName;
					string mStarter;
					string mEndurance;
					string mBurst;
					string mLeader;
					string mCloser;
					string mCompetitor;
					string mSkin;
					
					flDetails.TryGetValue("name", out mHName);
					flDetails.TryGetValue("starter", out mStarter);
					flDetails.TryGetValue("endurance", out mEndurance);
					flDetails.TryGetValue("burst", out mBurst);
					flDetails.TryGetValue("leader", out mLeader);
					flDetails.TryGetValue("closer", out mCloser);
					flDetails.TryGetValue("competitor", out mCompetitor);
					flDetails.TryGetValue("skin", out mSkin);
					
					
					result += "\n Name: " + mHName + 
					          "\n Skin: " + mSkin +
					          "\n Starter: " + mStarter +
					          "\n Endurance: " + mEndurance +
					          "\n Burst: " + mBurst +
					          "\n Leader: " + mLeader +
					          "\n Closer: " + mCloser +
					          "\n Competitor: " + mCompetitor + "\n\n";
					
					
					
				}
			
				ServiceDataHolder.ChangeDataDetails("There are " + horseList.Count 
				                                    + " Dam Horse(s) Found \n" + result);
				Debug.Log(horseList);
			}
        }
		
		
		  if (gameObjName == "AddHorse")
        {
           Dictionary<string, string> fValues = new Dictionary<string,string>();
		   // The new horse's name is "horse_" followed by whatever generateRandomID returns.
		   string newID = "horse_" + DQData.generateRandomID();
		   
		   // These fixed child stat values give every added test horse the same stats.
		   // Dictionary.Add throws on a repeated key, so each key can appear only once.
		   fValues.Add("childStarter", "10");
			fValues.Add("childEndurance", "60");
			fValues.Add("childBurst", "45");
			fValues.Add("childLeader", "35");
			fValues.Add("childCloser", "50");
			fValues.Add("childCompetitor", "70");
			
			fValues.Add("horseName", newID);
	 		// Unity's integer Random.Range excludes the upper bound, so the skin is a value from 0
	 		// to 12.
	 		fValues.Add("horseSkin", Random.Range(0, 13).ToString());
			fValues.Add("horseBirthday", "09/26/2013");
			fValues.Add("Hgender", "Female");
			
			
			
			
		   // The returned string is shown as is, so any success or failure text comes from
		   // SaveBreedHorseToXML.
		   string result = DQData.SaveBreedHorseToXML(fValues);
		   
		   ServiceDataHolder.ChangeDataDetails(result);
		   
		   Debug.Log(result);
        }
  
		
        // Unlike CreateXML and CreateCareerXML, this calls both creators without checking whether
        // the files already exist.
        if (gameObjName == "ForceCreateXML")
        {
            //Force Create XML
			DQData.createUserXML();
            DQCareer.createUserCareerXML();
            ServiceDataHolder.ChangeDataDetails("Force Create XML FILE");
        }

        if (gameObjName == "AddDiamonds")
        {
            // The key, the amount and the type name "int" are passed as strings, and the returned
            // string is displayed as the new diamond value.
            string results = DQData.UpdateUsersData("diamonds", "10", "int");

            ServiceDataHolder.ChangeDataDetails("New User Diamonds: " + results);

            Debug.Log(results);
        }

        if (gameObjName == "AddCoins")
        {
            string coinsCount = "10";

            string results = DQData.UpdateUsersData("coins", coinsCount, "int");

            // lifetimeCoins receives the same amount only when that amount is positive. With
            // coinsCount "10", both coins and lifetimeCoins get "10"; with "-10", only coins would
            // be updated. int.Parse throws if coinsCount is not numeric.
            if (int.Parse(coinsCount) > 0)
            {
                DQData.UpdateUsersData("lifetimeCoins", coinsCount, "int");
            }

            ServiceDataHolder.ChangeDataDetails("New User Coins: " + results);

            Debug.Log(results);
        }

        //Update Horse Food Amounts
        if (gameObjName == "UpdateHorseFood")
        {
            // The hay count is logged before the updates below run, so the log shows the earlier
            // value.
            Debug.Log("Horse Hay: " + DQData.GetHorseFoodCount("hay"));
            // Each food type gets a random amount from 1 to 19, because the upper bound is
            // excluded.
            DQData.UpdateHorseFood("hay", Random.Range(1, 20));
            DQData.UpdateHorseFood("sugarCubes", Random.Range(1, 20));
            DQData.UpdateHorseFood("apples", Random.Range(1, 20));
            DQData.UpdateHorseFood("muffins", Random.Range(1, 20));
        }

        if (gameObjName == "LoadCloudData")
        {
            Debug.Log("Load Cloud Data");

            // This only starts the load. The data arrives later in loadSnapshotSucceededEvent or
            // loadSnapshotFailedEvent.
            PlayGameServices.loadSnapshot("state_data");
        }


        if (gameObjName == "SaveToCloud")
        {
            // The path is GetOldDocumentsPath plus "UserData.xml". The string.Empty adds nothing,
            // so GetOldDocumentsPath's result must already end with a separator.
            string dataFileLoc = DQData.GetOldDocumentsPath() + string.Empty + dataPath + ".xml";

            Debug.Log("Path: " + dataFileLoc);

            XmlDocument doc = new XmlDocument();

            if (File.Exists(dataFileLoc))
            {
                // Loading through XmlDocument parses the file first, so a malformed file throws
                // XmlException before anything is uploaded. InnerXml then gives the whole document
                // as one string.
                doc.Load(dataFileLoc);

                string stringXml = doc.InnerXml;

                Debug.Log("Data xml: " + stringXml);

                

                // The bytes use Encoding.Default, the same encoding loadSnapshotSucceededEvent
                // decodes with, and conflicts resolve with LastKnownGood. The outcome arrives in
                // the save snapshot events.
                PlayGameServices.saveSnapshot("state_data", true, Encoding.Default.GetBytes(stringXml),
                    "game state", GPGSnapshotConflictPolicy.LastKnownGood);
            }else{
                ServiceDataHolder.ChangeDataDetails("No XML Found");
            }
        }

        if (gameObjName == "GetCloudData")
        {
            // Makes the same request as LoadCloudData.
            PlayGameServices.loadSnapshot("state_data");
        }

		if (gameObjName == "CheckCloudXML")
        {
            return;
        }

        if (gameObjName == "SceneInitializer")
        {
            SceneLoader.LoadLevel("initializer");
        }
		
		if (gameObjName == "DeleteCloudData"){
		// DeleteCloudData and ClearCloudData make the same delete call.
		PlayGameServices.deleteSnapshot("state_data");
		}

        if (gameObjName == "ClearCloudData")
        {
            PlayGameServices.deleteSnapshot("state_data");
        }
		
		

		
		if (gameObjName == "UpdateHorseSaddle"){
			// The timestamp is only logged and plays no part in the stat update.
			string testingResult = DQData.getCurrentSystemtime();
			
			List<Dictionary<string, string>> horseList;			
			horseList = DQData.getHorseList();
			
			if(horseList.Count < 1){	
				ServiceDataHolder.ChangeDataDetails("No Horse Found, Please add new horse");
			
			}else{
				string result = string.Empty;
			
				string[] hName = new string[horseList.Count];
				
				for(int x = 0; x < horseList.Count; x++)
				{
					// A new value from 1 to 9 is drawn for each horse, so horses can end up with
					// different saddle values.
					int rand = Random.Range(1, 10);
					
					horseList[x].TryGetValue("name", out hName[x]);
					
					// Writes the random value as text, with type "int", under TrainingStat and
					// saddle for the horse found by name.
					DQData.UpdateHorseStat(hName[x], "TrainingStat", "saddle", rand.ToString(), "int");
					
					result += " \n " + hName[x] + "\n - Update saddle: " + rand.ToString();
					
				}
			
				ServiceDataHolder.ChangeDataDetails("There are " + horseList.Count 
				                                    + " Horse(s) Found \n" + result);
			
			}
			
			
			
			Debug.Log(testingResult);
			
		}
		
		
		 // Works like UpdateHorseSaddle, but writes the starter field and reports it as Starter.
		 if (gameObjName == "UpdateHorseStat"){
			string testingResult = DQData.getCurrentSystemtime();
			
			List<Dictionary<string, string>> horseList;			
			horseList = DQData.getHorseList();
			
			if(horseList.Count < 1){	
				ServiceDataHolder.ChangeDataDetails("No Horse Found, Please add new horse");
			
			}else{
				string result = string.Empty;
			
				string[] hName = new string[horseList.Count];
				
			for(int x = 0; x < horseList.Count; x++)
				{
					int rand = Random.Range(1, 10);
					
					horseList[x].TryGetValue("name", out hName[x]);
					
					DQData.UpdateHorseStat(hName[x], "TrainingStat", "starter", rand.ToString(), "int");
					
					result += " \n " + hName[x] + "\n - Update Starter: " + rand.ToString();
					
				}
			
				ServiceDataHolder.ChangeDataDetails("There are " + horseList.Count 
				                                    + " Horse(s) Found \n" + result);
			
			}
			
			
			
			Debug.Log(testingResult);
			
		}
		
		if(gameObjName == "GetUserData"){
				Dictionary<string, string> uData = DQData.getUdata();
				
				string fResult = string.Empty;
				
				string sType = string.Empty;
				string sName = string.Empty;
				string sCoins = string.Empty;
				string lfCoins = string.Empty;
				string sDiamonds = string.Empty;
				string sNum = string.Empty;
				string sCheater = string.Empty;
				string sData = string.Empty;
				
				// The string.Empty starting values are overwritten here. TryGetValue assigns null
				// for a missing key, and concatenation then prints that as nothing.
				uData.TryGetValue("stableType", out sType);
				uData.TryGetValue("stableName", out sName);
				uData.TryGetValue("coins", out sCoins);
				uData.TryGetValue("lifetimeCoins", out lfCoins);
				uData.TryGetValue("diamonds", out sDiamonds);
				uData.TryGetValue("sessionNum", out sNum);
				uData.TryGetValue("cheater", out sCheater);
				uData.TryGetValue("DateCloudUpdate", out sData);
				
				fResult += " \n - stable Type: " + sType + 
									" \n - stable Name: " + sName + 
									" \n - coins: " + sCoins + 
									" \n - lifetimeCoins: " + lfCoins + 
									" \n - diamonds: " + sDiamonds + 
									" \n - session Num: " + sNum +
									" \n - cheater: " + sCheater + " \n - Data Update: " + sData;

				ServiceDataHolder.ChangeDataDetails("User Data: \n" + fResult);
			
		
		}
	
		if (gameObjName == "PurchaseItem"){
			// Calls the durability updaters with negative amounts for a horseshoe and a whip, then
			// reads durabilities back. Only the whip's value reaches the log.
			DQData.updateEquipmentDurability("horseshoe", 6, -10);
			
			string result1 = DQData.getEquipmentDurability("saddle", 8);
			
			DQData.updateJockeyEquipmentDurability("whip", 1, -9);
			
			string result2 = DQData.getJockeyEquipmentDurability("whip", 1);
			
			Debug.Log(result2);
		}
		
		
		if(gameObjName == "EquipedItem"){
			// Each of the nine slots gets a random item value from 0 to 8.
			string resultSave = DQData.UpdateHorseEqupmentSlot("1", Random.Range(0, 9).ToString());
			string resultSave2 = DQData.UpdateHorseEqupmentSlot("2", Random.Range(0, 9).ToString());
			string resultSave3 = DQData.UpdateHorseEqupmentSlot("3", Random.Range(0, 9).ToString());
			string resultSave4 = DQData.UpdateHorseEqupmentSlot("4", Random.Range(0, 9).ToString());
			string resultSave5 = DQData.UpdateHorseEqupmentSlot("5", Random.Range(0, 9).ToString());
			string resultSave6 = DQData.UpdateHorseEqupmentSlot("6", Random.Range(0, 9).ToString());
			string resultSave7 = DQData.UpdateHorseEqupmentSlot("7", Random.Range(0, 9).ToString());
			string resultSave8 = DQData.UpdateHorseEqupmentSlot("8", Random.Range(0, 9).ToString());
			string resultSave9 = DQData.UpdateHorseEqupmentSlot("9", Random.Range(0, 9).ToString());
		
			Dictionary<string, string> saveSlot;
			// sCount is however many entries getAllEqupmentSaved returns. Any slot missing from it
			// prints as empty, because TryGetValue leaves null.
			saveSlot = DQData.getAllEqupmentSaved();
			int sCount = saveSlot.Count;
			
			string slotResult = string.Empty;
			string slot1 = string.Empty;
			string slot2 = string.Empty;
			string slot3 = string.Empty;
			string slot4 = string.Empty;
			string slot5 = string.Empty;
			string slot6 = string.Empty;
			string slot7 = string.Empty;
			string slot8 = string.Empty;
			string slot9 = string.Empty;
			
			saveSlot.TryGetValue("slot_1", out slot1);
			saveSlot.TryGetValue("slot_2", out slot2);
			saveSlot.TryGetValue("slot_3", out slot3);
			saveSlot.TryGetValue("slot_4", out slot4);
			saveSlot.TryGetValue("slot_5", out slot5);
			saveSlot.TryGetValue("slot_6", out slot6);
			saveSlot.TryGetValue("slot_7", out slot7);
			saveSlot.TryGetValue("slot_8", out slot8);
			saveSlot.TryGetValue("slot_9", out slot9);
			
			slotResult += " \n - Slot 1: " + slot1 +
							" \n - Slot 2: " + slot2 +
							" \n - Slot 3: " + slot3 +
							" \n - Slot 4: " + slot4 +
							" \n - Slot 5: " + slot5 +
							" \n - Slot 6: " + slot6 +
							" \n - Slot 7: " + slot7 +
							" \n - Slot 8: " + slot8 +
							" \n - Slot 9: " + slot9;
			
			
			List<Dictionary<string, string>> hEquipment;
			
			// The horseshoe, whip and saddle lists are handled the same way. Each entry's id and
			// durability are appended, or a not-found line is added when the list is empty.
			hEquipment = DQData.getPurchasedData("horseshoe");
			
			if(hEquipment.Count < 1){	
				slotResult += "\nNo Purchased Equipment Found on Horseshoe";
			
			}else{
			
				slotResult += "\nItem Equpment: Horseshoe ";
			
				string[] hID = new string[hEquipment.Count];
				string[] hDurable = new string[hEquipment.Count];
				
				for(int x = 0; x < hEquipment.Count; x++)
				{
					hEquipment[x].TryGetValue("id", out hID[x]);
					
					hEquipment[x].TryGetValue("durability", out hDurable[x]);
					
					Debug.Log("ID: " + hID[x] + "Durability: " + hDurable[x]);
					
					slotResult += "\n ID: " + hID[x] + " with Durability % : " + hDurable[x];
				}
			}

			List<Dictionary<string, string>> jWhip;
			
			jWhip = DQData.getPurchasedData("whip");
			
			if(jWhip.Count < 1){	
				slotResult += "\nNo Purchased Equipment Found on Whip";
			
			}else{
			
				slotResult += "\nItem Equpment: Whip ";
			
				string[] hID = new string[jWhip.Count];
				string[] hDurable = new string[jWhip.Count];
				
				for(int x = 0; x < jWhip.Count; x++)
				{
					jWhip[x].TryGetValue("id", out hID[x]);
					
					jWhip[x].TryGetValue("durability", out hDurable[x]);
					
					Debug.Log("ID: " + hID[x] + "Durability: " + hDurable[x]);
					
					slotResult += "\n ID: " + hID[x] + " with Durability % : " + hDurable[x];
				}
			}
			
			List<Dictionary<string, string>> sSaddle;
			
			sSaddle = DQData.getPurchasedData("saddle");
			
			if(sSaddle.Count < 1){	
				slotResult += "\nNo Purchased Equipment Found on Saddle";
			
			}else{
			
				slotResult += "\nItem Equpment: Saddle ";
			
				string[] hID = new string[sSaddle.Count];
				string[] hDurable = new string[sSaddle.Count];
				
				for(int x = 0; x < sSaddle.Count; x++)
				{
					sSaddle[x].TryGetValue("id", out hID[x]);
					
					sSaddle[x].TryGetValue("durability", out hDurable[x]);
					
					Debug.Log("ID: " + hID[x] + "Durability: " + hDurable[x]);
					
					slotResult += "\n ID: " + hID[x] + " with Durability % : " + hDurable[x];
				}
			}
			ServiceDataHolder.ChangeDataDetails("Save Slot: " + resultSave + "\n There are " + sCount 
			                                    + " Slots Found \n" + slotResult);
		
		}
		
		if(gameObjName == "Migratedata"){
		
			string migrateResults = string.Empty;
			string sPath = DQData.GetOldDocumentsPath();
			// persistentDataPath is read only to show the new location next to the old one.
			string pPath = Application.persistentDataPath;
			
			Debug.Log("Document Path: " + sPath);
			
			// Only "success" and "notexist" set a message. Any other result leaves migrateResults
			// empty, so the label shows just the two paths.
			string result = DQData.migrateOldDataFiles();
			
			Debug.Log(result);
			
			if(result == "success"){
				migrateResults = "Migration Successful";
			}
			
			if(result == "notexist"){
				migrateResults = "Old File not exist, unable to migrate data";
			}
			
			ServiceDataHolder.ChangeDataDetails(migrateResults 
				+ " \n Old DQ: Document Path: " + sPath + "\n New DQ Path: " + pPath);
		}
		
		
		if(gameObjName == "UpdateBestTime"){
			string testingResult = DQData.getCurrentSystemtime();
			
			// Writes the current system time as a string into a fixed horse's bestTime field, with
			// "A" as the field argument.
			DQData.UpdateHorseStat("horse_04477805", "bestTime", "A", testingResult, "string");
		}
		
		
		if(gameObjName == "UpdateRaceCompleted"){
			string testingResult = DQData.getCurrentSystemtime();
			
			// Does the same as UpdateBestTime, but writes to the raceCompleted field.
			DQData.UpdateHorseStat("horse_04477805", "raceCompleted", 
					"A", testingResult, "string");
		}

        if (gameObjName == "ShowLeaderboards")
        {
            Debug.Log("Show Leaderboards");
            PlayGameServices.showLeaderboard("YOUR_LEADERBOARD_ID");
            ServiceDataHolder.ChangeDataDetails("Show Leaderboards: ");
        }

        if (gameObjName == "ShowAllLeaderboards")
        {
            Debug.Log("Show All Leaderboards");
            PlayGameServices.showLeaderboards();
            ServiceDataHolder.ChangeDataDetails("Show Leaderboards: ");
        }

        if (gameObjName == "SubmitScore")
        {
            Debug.Log("Submit Score");
            // Submits the fixed value 350. The label only confirms that the request was made, not
            // that it succeeded.
            PlayGameServices.submitScore("YOUR_LEADERBOARD_ID", 350, string.Empty);
            ServiceDataHolder.ChangeDataDetails("Submit Score");
        }

        if (gameObjName == "LoadRowScore")
        {
            Debug.Log("Load Raw Score");
            // Requests all-time scores. This class handles no result, and the label only notes the
            // request.
            PlayGameServices.loadScoresForLeaderboard("YOUR_LEADERBOARD_ID", GPGLeaderboardTimeScope.AllTime, false, false);
            ServiceDataHolder.ChangeDataDetails("Load Raw Scores");
        }

        if (gameObjName == "GetLeaderboardMeta")
        {
            Debug.Log("Get Leaderboard Meta");
            List<GPGLeaderboardMetadata> result = PlayGameServices.getAllLeaderboardMetadata();

            ServiceDataHolder.ChangeDataDetails("Get Leaderboard Meta" + result);
        }

        if (gameObjName == "GetAchievmentMeta")
        {
            Debug.Log("Get Achievment Meta");
            List<GPGAchievementMetadata> result = PlayGameServices.getAllAchievementMetadata();

            ServiceDataHolder.ChangeDataDetails("Get Achievment Meta" + result);
        }
		
		
		if (gameObjName == "CreateCareerXML")
        {
            Debug.Log("Create Career XML");
			
			// Follows the same exists-then-create pattern as CreateXML, for the career file.
			int results = DQCareer.CheckCareerXMLExist();
			
			if(results == 1){
            	ServiceDataHolder.ChangeDataDetails("Career XML Already Exist");
			}else{
            	ServiceDataHolder.ChangeDataDetails("Career XML Not Exist... Creating 1");
            	DQCareer.createUserCareerXML();
			}
			
        }
		
		
		if (gameObjName == "AddGoldTrophy")
        {
            Debug.Log("Add Gold Trophy");
			
			// The date comes from DateTime.Now.ToString, so its format follows the device's
			// current culture.
			string result = DQCareer.addHorseTrophy("goldtrophy", "Gold Horse Name", System.DateTime.Now.ToString());
			
			Debug.Log(result);
        }
		
		if (gameObjName == "AddSilverTrophy")
        {
            Debug.Log("Add Silver Trophy");
			
			string result = DQCareer.addHorseTrophy("silvertrophy", "Silver Horse Name", System.DateTime.Now.ToString());
			
			Debug.Log(result);
        }
		
		if (gameObjName == "AddBronzeTrophy")
        {
            Debug.Log("Add Bronze Trophy");
			
			string result = DQCareer.addHorseTrophy("bronzetrophy", "Bronze Horse Name", System.DateTime.Now.ToString());
			
			Debug.Log(result);
        }
		
		
		if (gameObjName == "GetGoldRecords")
        {
            // Entries come in pairs keyed "N_name" and "N_time", so the record count is half the
            // entry count. For example, 6 entries give 3 records with indices 0 to 2; an odd count
            // such as 7 also gives 3 and ignores the leftover entry.
            Dictionary<string, string> goldRecords = DQCareer.getTrophyData("goldtrophy");
			int recordCount = goldRecords.Count / 2;

			string records =  string.Empty;
			
			string[] hName = new string[recordCount];
			string[] hTime = new string[recordCount];
			string[] hGender = new string[recordCount];
			string[] hSkin = new string[recordCount];
			int[] trophyWon = new int[recordCount];
			
			for(int x =0; x < recordCount; x++){
				
                goldRecords.TryGetValue(x.ToString() + "_name", out hName[x]);
                goldRecords.TryGetValue(x.ToString() + "_time", out hTime[x]);
				
				Dictionary<string, string> horseDetails;
				
				// Skin and gender come from the horse's own details, looked up by name. A missing
				// "N_name" entry leaves null, and hName[x].ToString() below then throws.
				horseDetails = DQData.getHorseDetails(hName[x]);
				
				horseDetails.TryGetValue("skin", out hSkin[x]);
				horseDetails.TryGetValue("gender", out hGender[x]);
				
				// The count is per horse, so each record shows that horse's total gold wins, and
				// the number repeats for a horse with several records.
				trophyWon[x] = DQCareer.CountHorseTrophy(hName[x], "goldtrophy");
				
				records += " \n " + hName[x].ToString() + " \n - Time: " + hTime[x] + 
													" \n - Gender: " + hGender[x] + 
													" \n - Gold Won: " + trophyWon[x] + 
													" \n - skin: " + hSkin[x] + "\n \n";
				
			}
			
			ServiceDataHolder.ChangeDataDetails("Records: \n" + records);
			
			
        }
		
		if (gameObjName == "CountWins")
        {
            // Counts the gold trophies of one horse whose name is written into the code.
            int result = DQCareer.CountHorseTrophy("Dona juana jr.", "goldtrophy");
			
			ServiceDataHolder.ChangeDataDetails("Gold Trophy for Dona juana jr.: " + result);
        }

        if (gameObjName == "GetAllGoldRecords")
        {
            // Counts every gold trophy, not just those of one horse.
            int result = DQCareer.CountAllTrophy("goldtrophy");
			
			ServiceDataHolder.ChangeDataDetails("All Gold Trophy: " + result);
        }
		
		if(gameObjName == "DisplayMigrationDialogBox")
		{
		}
		
		
	}

    /// <summary>
    /// Updates the login label only when the player is already signed in; otherwise nothing
    /// changes. user.name is read without a null check, on the assumption that a signed-in player
    /// always has player info.
    /// </summary>
    public void checkUserifAuthenticated()
    {
        if (PlayGameServices.isSignedIn())
        {
            GPGPlayerInfo user = PlayGameServices.getLocalPlayerInfo();

            ServiceDataHolder.ChangeUserLogin("Login as: " + user.name.ToString());
        }
    }

    /// <summary>
    /// Handles the load started by LoadCloudData or GetCloudData. It decodes the snapshot with
    /// Encoding.Default and writes it over the local UserData XML.
    /// </summary>
    private void loadSnapshotSucceededEvent(GPGSnapshot snapshot)
    {
        Debug.Log("loadSnapshotSucceededEvent");

        string loadData = Encoding.Default.GetString(snapshot.snapshotData);

        Debug.Log(loadData);

        string dataFileLoc = DQData.GetOldDocumentsPath() + string.Empty + dataPath + ".xml";

        XmlDocument doc = new XmlDocument();

        // The download is written only over an existing local file. When that file is absent, the
        // data is dropped and "No XML Found" is shown.
        if (File.Exists(dataFileLoc))
        {
            // File.CreateText truncates the file, so the old contents are fully replaced.
            // WriteLine adds a trailing newline after the XML.
            StreamWriter writer = File.CreateText(dataFileLoc);

            writer.WriteLine(loadData);

            writer.Close();

            Debug.Log("Load Save to local file: " + loadData);

            ServiceDataHolder.ChangeDataDetails("Load Save to local file: " + loadData);
        }
        else
        {
            ServiceDataHolder.ChangeDataDetails("No XML Found");
        }

    }

    /// <summary>
    /// Shows the error in the label, unlike save failures, which are only logged.
    /// </summary>
    private void loadSnapshotFailedEvent(string error)
    {
        Debug.Log("loadSnapshotFailedEvent: " + error);

        ServiceDataHolder.ChangeDataDetails("Loading XML failed with error " + error);
    }

    /// <summary>
    /// Runs once the snapshot uploaded by SaveToCloud has been stored.
    /// </summary>
    private void saveSnapshotSucceededEvent()
    {
        Debug.Log("Save to Server Successful");
        ServiceDataHolder.ChangeDataDetails("Save data to Cloud Server");
    }

    /// <summary>
    /// Save failures only reach the log; the label keeps its previous text.
    /// </summary>
    private void saveSnapshotFailedEvent(string error)
    {
        Debug.Log("saveSnapshotFailedEvent: " + error);
    }
}
