/*
 * Holds the tab bar's dialog shortcuts and its sync indicator. Start finds the
 * "Main.anchor.center" object, which is passed to every dialog. It then checks the user data's
 * isSync value after two seconds and every twenty seconds after that.
 */
using System.Collections.Generic;
using UnityEngine;

public class TabbedButtons : MonoBehaviour 
{
	public GameObject funcHolder;
	public GameObject checkedIcon;

	GameObject parentContainerHolder;
	
	// Use this for initialization
	private void Start () 
	{
		// GameObject.Find returns null when no active object has this name.
		parentContainerHolder = GameObject.Find ("Main.anchor.center");	
		InvokeRepeating ("checkDataisSync", 2.0f, 20.0f);
	}
	
	
	/// <summary>
	/// Shows the dialog box.
	/// </summary>
	private void ShowDialogBox()
	{
		DSGlobals.ShowDialogBox(
				parentContainerHolder, 
				funcHolder, 
				"DisplayMyBoxYes", 
				"DisplayMyBoxNo", 
				"Yes", "No",
				"Title", 
				"Message", 
				DialogBox.Dialogs.YesNo
				);	
		
	}// end of ShowDialogBox
	
	
	/// <summary>
	/// Shows the popup menu.
	/// </summary>
	private void ShowPopupMenu()
	{
		DSGlobals.ShowPopUpMenu(parentContainerHolder);
	}

	/// <summary>
	/// Shows the add coins dialog.
	/// </summary>
	private void ShowAddCoinsDialog()
	{
		DSGlobals.ShowAddCoinsDialog (parentContainerHolder);
	}
	
	/// <summary>
	/// Shows the add diamonds dialog.
	/// </summary>
	private void ShowAddDiamondsDialog()
	{
		DSGlobals.ShowAddDiamondsDialog (parentContainerHolder);
	}

	private void CheckSaveIcon ()
	{
		if (Prime31.PlayGameServices.isSignedIn())
		{
			string isSync = string.Empty;
			
			Dictionary<string, string> getUData = DQData.getUdata();
			
			// With no isSync key, isSync stays null, so the "0" branch is skipped.
			getUData.TryGetValue("isSync", out isSync);
			
			if (isSync == "0")
			{		
				checkedIcon.SetActive(true);	
				LogoutDialog.checkLogoutData();
			}
		}
		else
		{
			DSGlobals.ShowSigninDialogBox();
		}
	}		
	
	private void checkDataisSync()
	{
		string isSync = string.Empty;
		
		Dictionary<string, string> getUData = DQData.getUdata();
		
		getUData.TryGetValue("isSync", out isSync);
		
		// Only "0" hides the icon; any other value, including a missing key, shows it.
		if (isSync == "0")
		{		
			checkedIcon.SetActive(false);	
		}
		else
		{
			checkedIcon.SetActive(true);
		}
	} // end of checkDataisSync
}
