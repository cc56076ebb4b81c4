/*
 * Prepares local save data when the game starts. Start keeps the screen awake and records a first
 * launch in the static firstRun flag. It then has DQData and DQCareer create the user and career
 * XML files when they report them missing, and copies a legacy profiles/profile.xml to
 * profile_v1.xml once. The public statics are shared state that any script can read.
 * DelayAndLoadNextScene waits five seconds, then picks the next scene from the migration flag and
 * the horse count.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.IO;

using Prime31;

public class GameInitializer : MonoBehaviour 
{
    /// <summary>
    /// Only CheckIfFirstRun sets this, and nothing here clears it, so it stays true for the rest of
    /// the session.
    /// </summary>
    public static bool firstRun = false;
	public static bool signedIn = false;
	public static string playerID = string.Empty;
	public static string playerName = string.Empty;
	public static GPGPlayerInfo player;
	public static Texture userPhoto;
	
	private void Start () 
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		CheckIfFirstRun();
		CheckUserXML();
		CheckCareerXML();
		CheckProfileXMLBackup();
	}	// end of start
	
	
	/// <summary>
	/// Checks if first run.
	/// </summary>
	private void	CheckIfFirstRun()
	{
		// The key is tested before it is written; swapping these two steps would mean firstRun
		// never becomes true.
		if(!PlayerPrefs.HasKey("not_first_run"))
			firstRun = true;
		PlayerPrefs.SetInt("not_first_run", 1);
	}	// end of CheckIfFirstRun
	
	/// <summary>
	/// Checks the user XML.
	/// </summary>
	private void CheckUserXML()
	{
		// Only a return value of exactly 1 counts as present; any other value leads to creation.
		bool	userXmlExist = (DQData.CheckUserXMLExist() == 1);
		if(!userXmlExist)
		{
			DQData.createUserXML();
		}
	}	// end of CheckUserXML
	
	
	/// <summary>
	/// Checks the user career XML.
	/// </summary>
	private void	CheckCareerXML()
	{
		bool	userCareerXmlExist = (DQCareer.CheckCareerXMLExist() == 1);
		if(!userCareerXmlExist)
		{
			DQCareer.createUserCareerXML();
		} 
	}	// end of CheckCareerXML
	
	
	/// <summary>
	/// Checks the profile XML backup.
	/// </summary>
	private void	CheckProfileXMLBackup()
	{
		string directoryPath = DQData.GetOldDocumentsPath() + "profiles/";
		
		/* if the directory is exist that mean it has been signed-in in webplayer */
		if (Directory.Exists(directoryPath))
		{
			String path = DQData.GetOldDocumentsPath() + "profiles/profile.xml";
			
			if (File.Exists(path))
			{
			
				StreamReader r = new StreamReader(path);
				string documentText = r.ReadToEnd();
				r.Close();
				
				// The backup sits beside the profiles folder, not inside it. It is written only
				// when absent, so an existing profile_v1.xml is never overwritten.
				string backupPath = DQData.GetOldDocumentsPath() + "profile_v1.xml";
				if (!File.Exists(backupPath))
				{
					StreamWriter writer = File.CreateText(backupPath);
					writer.WriteLine(documentText.ToString());
					writer.Close();		
				}
			
			}
		
		}
	
	}	// end of CheckProfileXMLBackup
	
	
	/// <summary>
	/// Is the game logout.
	/// </summary>
	/// <param name="logoutTrue">If set to <c>true</c> logout true.</param>
	public static void isGameLogout(bool logoutTrue)
	{
		// A false argument does nothing.
		if(logoutTrue)
		{
			DSGlobals.ShowCheckingAccountDialogBox();
		}
	}// end of isGameLogout
	
	/// <summary>
	/// Delays and loads the next scene.
	/// </summary>
	private IEnumerator DelayAndLoadNextScene()
	{
		yield return new WaitForSeconds(5);
		List<Dictionary<string, string>> horseList = DQData.getHorseList();
		int horseCount = 0;
		if (horseList != null)
			horseCount = horseList.Count;
		string directoryPath = DQData.GetOldDocumentsPath() + "profiles/";
		
		if (Directory.Exists(directoryPath))
		{
			String path 				= 	DQData.GetOldDocumentsPath() + "profiles/profile.xml";
			string 					migrated = 	string.Empty;
			Dictionary<string, string> 	userdata  =  DQData.getUdata();
			userdata.TryGetValue("migrate", out migrated);		
			// A missing migrate key leaves migrated null, which counts as already migrated.
			// Migration therefore needs both profile.xml and an explicit "0".
			if(File.Exists(path) && migrated == "0")
			{
				SceneLoader.LoadLevel("MigrateData");
			}
			else if (horseCount > 0)
			{
				SceneLoader.LoadLevel("Horses");
			}
			else
			{
				SceneLoader.LoadLevel("ParentSelector");
			}
		}
		else if (horseCount > 0)
		{
			SceneLoader.LoadLevel("Horses");
		}
		else
		{
			SceneLoader.LoadLevel("ParentSelector");
		}
		
		
	}	// end of delayAndLoadNextScene
	
}	// end of class
