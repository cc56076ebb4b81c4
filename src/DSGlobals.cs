/*
 * Static helpers that open dialogs and menus. Each one loads a prefab from Resources, instantiates
 * it at the origin, and sets local scale 1 and local z to -700. Some then copy their arguments
 * onto the instance's script fields. The instance's own Start runs later and reads those fields,
 * so every field must be set before the method returns. isPopUpActive is shared state that
 * ShowPopUpMenu reads to decide whether to open or close a menu.
 */
using UnityEngine;

public static class DSGlobals {

	
	/// <summary>
	/// ShowPopUpMenu sets this when it opens a menu and reads it to choose between opening and
	/// closing.
	/// </summary>
	public static bool isPopUpActive = false;
	
	/// <summary>
	/// Yes/no variant. yesFunc and noFunc are method names that DialogBox later sends to funcHolder
	/// through SendMessage. The dialog argument chooses which button set DialogBox.Start shows.
	/// </summary>
	public static void ShowDialogBox(GameObject parentHolder, GameObject funcHolder, string yesFunc, string noFunc, 
		string yesText, string noText, string title, string message, DialogBox.Dialogs dialog)
	{
		// The prefab is loaded as a Transform so the instance can be placed directly.
		var dialogBox = Resources.Load("DialogBox/DialogBoxPrefab", typeof(Transform)) as Transform;
		var dialogInstance = Object.Instantiate(dialogBox, Vector3.zero, Quaternion.identity) as Transform;
		
		dialogInstance.localScale = new Vector3(1f,1f,1f);
		// Every helper in this class uses this same placement.
		dialogInstance.localPosition = new Vector3(0f,0f,-700f);
		
		DialogBox dialogScript = dialogInstance.GetComponent<DialogBox>();
		dialogScript.yesFuncName = yesFunc;
		dialogScript.noFuncName = noFunc;
		dialogScript.yesText = yesText;
		dialogScript.noText = noText;
		dialogScript.funcHolder = funcHolder;
		dialogScript.title = title;
		dialogScript.message = message;
		
		dialogScript.dialog = dialog;
	}
	
	/// <summary>
	/// OK variant. OkFunc is stored as yesFuncName and the dialog type is forced to OK, so only the
	/// OK button set is shown.
	/// </summary>
	public static void ShowDialogBox(GameObject parentHolder, GameObject funcHolder, string OkFunc, string OkText, string title, string message)
	{
		var dialogBox = Resources.Load("DialogBox/DialogBoxPrefab", typeof(Transform)) as Transform;
		var dialogInstance = Object.Instantiate(dialogBox, Vector3.zero, Quaternion.identity) as Transform;
		
		dialogInstance.localScale = new Vector3(1f,1f,1f);
		dialogInstance.localPosition = new Vector3(0f,0f,-700f);
		
		DialogBox dialogScript = dialogInstance.GetComponent<DialogBox>();
		dialogScript.yesFuncName = OkFunc;
		// DialogBox skips SendMessage when a function name is empty, so the no side sends nothing.
		dialogScript.noFuncName = string.Empty;
		dialogScript.yesText = string.Empty;
		dialogScript.noText = string.Empty;
		dialogScript.okText = OkText;
		dialogScript.funcHolder = funcHolder;
		dialogScript.title = title;
		dialogScript.message = message;
		
		dialogScript.dialog = DialogBox.Dialogs.OK;
	}

	/// <summary>
	/// Shows the add-coins prefab. No fields are set on it.
	/// </summary>
	public static void ShowAddCoinsDialog(GameObject parentHolder)
	{
		var dialogBox = Resources.Load("AddCoinsDialog/AddCoinsDialogPrefab", typeof(Transform)) as Transform;
		var dialogInstance = Object.Instantiate(dialogBox, Vector3.zero, Quaternion.identity) as Transform;
		
		dialogInstance.localScale = new Vector3(1f,1f,1f);
		dialogInstance.localPosition = new Vector3(0f,0f,-700f);

		AddCoinsDialog dialogScript = dialogInstance.GetComponent<AddCoinsDialog>();
	}
	
	/// <summary>
	/// Shows the add-diamonds prefab with default settings.
	/// </summary>
	public static void ShowAddDiamondsDialog(GameObject parentHolder)
	{
		var dialogBox = Resources.Load("AddDiamondsDialog/AddDiamondsDialogPrefab", typeof(Transform)) as Transform;
		var dialogInstance = Object.Instantiate(dialogBox, Vector3.zero, Quaternion.identity) as Transform;
		
		dialogInstance.localScale = new Vector3(1f,1f,1f);
		dialogInstance.localPosition = new Vector3(0f,0f,-700f);

		AddDiamondsDialog dialogScript = dialogInstance.GetComponent<AddDiamondsDialog>();
	}
	
	/// <summary>
	/// Opens a pop-up menu, or closes the open ones, depending on isPopUpActive.
	/// </summary>
	public static void ShowPopUpMenu(GameObject parentHolder){

		var dialogBox = Resources.Load("PopUpMenu/PopUpMenuPrefab", typeof(Transform)) as Transform;
		var dialogInstance = Object.Instantiate(dialogBox, Vector3.zero, Quaternion.identity) as Transform;

		dialogInstance.localScale = new Vector3(1f,1f,1f);
		dialogInstance.localPosition = new Vector3(0f,0f,-700f);
		
		PopUpMenu dialogScript = dialogInstance.GetComponent<PopUpMenu>();
		
		// Every call creates a new instance. On alternate calls the menus close, the new one with
		// them, as a tap on the overlay closes a menu.
		if(!isPopUpActive){
		    // The menu is activated and marked active only when no menu was flagged as open.
		    dialogInstance.gameObject.SetActive(true);
			isPopUpActive = true;
		}else{
			foreach(PopUpMenu menu in Object.FindObjectsOfType(typeof(PopUpMenu)))
				menu.SendMessage("TapOverlay");
		}
	}

	/// <summary>
	/// Like the yes/no ShowDialogBox, but with no text fields. The two callback names and the
	/// dialog type go onto MigrationDialog.
	/// </summary>
	public static void ShowMigrationDialogBox(GameObject parentHolder, GameObject funcHolder, string yesFunc, string noFunc, MigrationDialog.Dialogs dialog)
	{
		var dialogBox = Resources.Load("MigrationDialog/MigrationDialogPrefab", typeof(Transform)) as Transform;
		var dialogInstance = Object.Instantiate(dialogBox, Vector3.zero, Quaternion.identity) as Transform;
		
		dialogInstance.localScale = new Vector3(1f,1f,1f);
		dialogInstance.localPosition = new Vector3(0f,0f,-700f);
		
		MigrationDialog dialogScript = dialogInstance.GetComponent<MigrationDialog>();
		dialogScript.yesFuncName = yesFunc;
		dialogScript.noFuncName = noFunc;
		dialogScript.funcHolder = funcHolder;
		
		dialogScript.dialog = dialog;
	}
	
	/// <summary>
	/// Shows the settings prefab with default settings.
	/// </summary>
	public static void ShowSettingsDialogBox()
	{
		var dialogBox = Resources.Load("SettingsDialog/SettingsDialogPrefab", typeof(Transform)) as Transform;
		var dialogInstance = Object.Instantiate(dialogBox, Vector3.zero, Quaternion.identity) as Transform;
		
		dialogInstance.localScale = new Vector3(1f,1f,1f);
		dialogInstance.localPosition = new Vector3(0f,0f,-700f);
		
		SettingsDialog dialogScript = dialogInstance.GetComponent<SettingsDialog>();
	}
	
	/// <summary>
	/// Shows the sync prefab with default settings.
	/// </summary>
	public static void ShowSyncDialogBox()
	{
		var dialogBox = Resources.Load("SyncDialog/SyncDialogPrefab", typeof(Transform)) as Transform;
		var dialogInstance = Object.Instantiate(dialogBox, Vector3.zero, Quaternion.identity) as Transform;
		
		dialogInstance.localScale = new Vector3(1f,1f,1f);
		dialogInstance.localPosition = new Vector3(0f,0f,-700f);
		
		SettingsDialog dialogScript = dialogInstance.GetComponent<SettingsDialog>();
	}
	
	/// <summary>
	/// Loads the account check prefab, which is stored in the SyncDialog folder.
	/// </summary>
	public static void ShowCheckingAccountDialogBox(){
		var dialogBox = Resources.Load("SyncDialog/CheckAccountDialogPrefab", typeof(Transform)) as Transform;
		var dialogInstance = Object.Instantiate(dialogBox, Vector3.zero, Quaternion.identity) as Transform;
		
		dialogInstance.localScale = new Vector3(1f,1f,1f);
		dialogInstance.localPosition = new Vector3(0f,0f,-700f);
		
		SettingsDialog dialogScript = dialogInstance.GetComponent<SettingsDialog>();
		
	}

	/// <summary>
	/// Shows the logout prefab with default settings.
	/// </summary>
	public static void ShowLogoutSyncDialogBox()
	{
		var dialogBox = Resources.Load("LogoutDialog/LogoutDialogPrefab", typeof(Transform)) as Transform;
		var dialogInstance = Object.Instantiate(dialogBox, Vector3.zero, Quaternion.identity) as Transform;
		
		dialogInstance.localScale = new Vector3(1f,1f,1f);
		dialogInstance.localPosition = new Vector3(0f,0f,-700f);
		
		LogoutDialog dialogScript = dialogInstance.GetComponent<LogoutDialog>();
	}
	
	/// <summary>
	/// Shows the race-creating prefab from the JoinRaceDialog folder.
	/// </summary>
	public static void ShowCreatingMapDialogBox()
	{
		var dialogBox = Resources.Load("JoinRaceDialog/CreatingRaceDialogPrefab", typeof(Transform)) as Transform;
		var dialogInstance = Object.Instantiate(dialogBox, Vector3.zero, Quaternion.identity) as Transform;
		
		dialogInstance.localScale = new Vector3(1f,1f,1f);
		dialogInstance.localPosition = new Vector3(0f,0f,-700f);
		
		LogoutDialog dialogScript = dialogInstance.GetComponent<LogoutDialog>();
	}
	
	/// <summary>
	/// Shows the race-joining prefab from the JoinRaceDialog folder.
	/// </summary>
	public static void ShowJoiningMapDialogBox()
	{
		var dialogBox = Resources.Load("JoinRaceDialog/JoiningRaceDialogPrefab", typeof(Transform)) as Transform;
		var dialogInstance = Object.Instantiate(dialogBox, Vector3.zero, Quaternion.identity) as Transform;
		
		dialogInstance.localScale = new Vector3(1f,1f,1f);
		dialogInstance.localPosition = new Vector3(0f,0f,-700f);
		
		LogoutDialog dialogScript = dialogInstance.GetComponent<LogoutDialog>();
	}

	/// <summary>
	/// Shows the sign-in prefab with default settings.
	/// </summary>
	public static void ShowSigninDialogBox()
	{
		var dialogBox = Resources.Load("SignInDialogBox/SignInDialogPrefab", typeof(Transform)) as Transform;
		var dialogInstance = Object.Instantiate(dialogBox, Vector3.zero, Quaternion.identity) as Transform;
		
		dialogInstance.localScale = new Vector3(1f,1f,1f);
		dialogInstance.localPosition = new Vector3(0f,0f,-700f);
		
		SignInDialog dialogScript = dialogInstance.GetComponent<SignInDialog>();
	}	
}
