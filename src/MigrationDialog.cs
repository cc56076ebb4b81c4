/*
 * Shows one of several migration or cloud-save panels, chosen by the dialog field. It also drives
 * an account migration that downloads an old profile from a server and merges it into local data.
 * Yes, no and close taps may send a named method to funcHolder, then re-enable the colliders
 * frozen in Start and destroy the dialog. S3Migrate checks the S3migration flag and posts the
 * email and password. WaitForRequest handles the reply, storing the returned profile through
 * migrateOldFileS3 before reloading the Initializer scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System;
using System.Xml;
using System.IO;

public class MigrationDialog : MonoBehaviour 
{
	/// <summary>
	/// Selects which holder Start switches on.
	/// </summary>
	public enum Dialogs{
		StartOver,
		Upgrade,
		Enable
	}
	/// <summary>
	/// Names of the methods sent to funcHolder; an empty name sends nothing.
	/// </summary>
	public string yesFuncName;
	public string noFuncName;
	public GameObject funcHolder;
	
	public GameObject[] MigrationHolders;
	public MigrationDialog.Dialogs dialog;
	public UILabel txtEmail, txtPassword, txtMigrateDetails;

    private ArrayList hideInCamera = new ArrayList();
      
    // Use this for initialization
    void Start () 
	{
        FreezeColliders (false);
		// Only the holder named for the current dialog is switched on. Holders with the other two
		// known names keep their current state, and every other holder is turned off.
		foreach (GameObject holder in MigrationHolders) 
		{
			switch (holder.name) {
				case "UpgradeExistingData":
					if (dialog == Dialogs.StartOver) {
						holder.SetActive (true);
					}
					break;
				case "UpgradeFromS3":
					if (dialog == Dialogs.Upgrade) {
						holder.SetActive (true);
					}
					break;
                case "EnableCloudSave":
                    if (dialog == Dialogs.Enable)
                    {
                        holder.SetActive(true);
                    }
                    break;
                default:
					holder.SetActive (false);
					break;
			}
		}
	}
     
    void TapYes()
    {
       // The message is sent before Destroy, and Destroy only takes effect after the frame, so the
       // receiving method still finds this dialog in place.
       if(this.yesFuncName != string.Empty)
       {
            funcHolder.SendMessage(yesFuncName);
       }
       // Here true re-enables every collider that Start froze.
       FreezeColliders(true);
       Destroy(gameObject);
    }
     
    void TapNo()
    {
		if(this.noFuncName != string.Empty)
		{
            funcHolder.SendMessage(noFuncName);
		}
           
        FreezeColliders(true);
        Destroy(gameObject);
    }

    void TapCloseButton()
    {
        FreezeColliders(true);
        Destroy(gameObject);
    }
	
	void S3Migrate()
	{
		Dictionary<string, string> udata = DQData.getUdata ();
		string s3mstate = string.Empty;
		udata.TryGetValue ("S3migration", out s3mstate);
		// Migration runs only when the flag is "0". Any other value, including a missing key, goes
		// to the reset branch.
		if(s3mstate =="0")
		{	
			txtMigrateDetails.text = "Checking.. please wait..";
			if(txtEmail.text == string.Empty || txtPassword.text == string.Empty)
			{
				//Display an error
				txtMigrateDetails.text = "Invalid email / password, please try again";
				txtPassword.text = string.Empty;
			}
			else
			{
				//check the username and password
				requestMigrateForm(txtEmail.text, txtPassword.text);
			}
		}
		else
		{
			// Entering either the email s3migration or the password reset clears the flag so
			// migration can run again.
			if(txtEmail.text == "s3migration" || txtPassword.text =="reset")
			{
				DQData.UpdateUsersData ("S3migration", "0", "string");
				txtMigrateDetails.text = "S3 Migration Reset, Please Enter your email and password again.";
				txtEmail.text=string.Empty;
				txtPassword.text=string.Empty;
			}
			else
			{
				txtMigrateDetails.text = "You already Migrate your S3 account on this profile.";
			}
		}
	}
	
	/// <summary>
	/// Posts the email and password as form fields and starts WaitForRequest on the same request.
	/// The WWW it returns is still in flight.
	/// </summary>
	public WWW requestMigrateForm(string username, string password)
	{
		string url = "https://connection.api-host.example/users/migrate_data/YOUR_MIGRATION_KEY";
		WWWForm req = new WWWForm();
		req.AddField("email", username);
		req.AddField("password", password);
		WWW www = new WWW(url, req);
		StartCoroutine(WaitForRequest(www));
		return www;
	}

	//migrate the S3 old profile Data to current profile
	public string migrateOldFileS3(WWW S3File)
	{
		//put the old xml into old Document Path
		string docPath = DQData.GetOldDocumentsPath();
		// Overwrites profileS3.xml with the response body and passes it to DQData under the name
		// profileS3. It then sets S3migration to "1", so later S3Migrate calls take the reset
		// branch.
		string xmlFile = docPath + "profileS3.xml";

		XmlDocument doc = new XmlDocument();
		
		StreamWriter sw = System.IO.File.CreateText(xmlFile);
		sw.WriteLine(S3File.text);
		sw.Close();
		
		DQData.migrateOldDataFilesFromBackup("profileS3");
		DQData.UpdateUsersData ("S3migration", "1", "string");
		return "success";
	}
	
	/// <summary>
	/// Removes profile.xml from the old documents folder; a missing file is skipped.
	/// </summary>
	public static void DeleteProfileXML()
	{
		Debug.Log ("Delete Profile XML");
		string docPath = DQData.GetOldDocumentsPath();
		string xmlFile = docPath + "profile.xml";		
		
		if(File.Exists(xmlFile))
		{
			File.Delete(xmlFile);
		}
	}


	
	
	private IEnumerator WaitForRequest(WWW www)
	{
		// Resumes once the request has finished.
		yield return www;

		// check for errors
		if (www.error == null)
		{
			// The server reports failures as plain-text bodies; any other body is treated as the
			// profile XML.
			if(www.text == "invalid_password")
			{
				//Display an error
				txtMigrateDetails.text = "Invalid email / password, please try again";
				txtPassword.text = string.Empty;
			}
			else if (www.text == "unable_to_get_file")
			{
				//Display an error
				txtMigrateDetails.text = "Unable to get file or file does not exist";
			}
			else
			{
				txtMigrateDetails.text = "Migrating your old file, please wait...";
				string migrateOldfile = migrateOldFileS3(www);
				if(migrateOldfile=="success")
				{
					// The two status messages stay on screen for three and then two seconds before
					// the Initializer scene loads.
					yield return StartCoroutine(WaitSeconds(3));
					txtMigrateDetails.text = "Migration Successful";
					yield return StartCoroutine(WaitSeconds(2));
					
					SceneLoader.LoadLevel ("Initializer");
				}
				else
				{
					txtMigrateDetails.text = "Migration Failed, please try again.";
				}
			}
		}
		else
		{
			// On a network error only a log line is written, and the label keeps its last text.
			Debug.Log("WWW Error: "+ www.error);
		}
	}

	private IEnumerator WaitSeconds(int waitSeconds)
	{
		yield return new WaitForSeconds (waitSeconds);

		Debug.Log ("After Waiting 2 Seconds");
	}

    /// <summary>
    /// The argument is the enabled state itself: false disables every collider except active
    /// tagPopup ones, and true enables them all.
    /// </summary>
    private void FreezeColliders(bool isFreeze)
    {
        Collider[] cols = (Collider[])FindObjectsOfType(typeof(Collider));
        foreach (Collider col in cols)
        {
            if (col.tag == "tagPopup" && col.transform.gameObject.activeInHierarchy == true)
            {
                col.enabled = true;
            }
            else
            {
                col.enabled = isFreeze;
            }
        }
    }

	
	public void DisplayMyBoxYes()
	{
		Debug.Log("display the migration yes function");
	}
	
	
}
