/*
 * A menu popup that freezes every non-popup collider while it is open. On each tap it clears
 * DSGlobals.isPopUpActive, unfreezes the colliders, destroys itself and opens the chosen dialog or
 * page. The migration option opens an Upgrade migration dialog under the Main.anchor.center
 * object, which is looked up on enable.
 */
using UnityEngine;
using System.Collections;

public class PopUpMenu : MonoBehaviour {
	public string[] LevelScene;
	public GameObject parentContainerHolder;
	private float alphaValue = 1.0f;
    private ArrayList hideInCamera = new ArrayList();

	// Use this for initialization
	void OnEnable () 
    {
        EnableObjects(false);
		parentContainerHolder = GameObject.Find ("Main.anchor.center");
	}

	void TapSettings()
    {
        DSGlobals.isPopUpActive = false;
        EnableObjects(true);
        // Destroy takes effect after the current frame, so the call after it still runs.
        Destroy(gameObject);
        DSGlobals.ShowSettingsDialogBox();
	}
    
	void TapLogout()
    {
        DSGlobals.isPopUpActive = false;
        EnableObjects(true);
        Destroy(gameObject);
        DSGlobals.ShowLogoutSyncDialogBox();
	}
    
	void TapOverlay()
    {
        DSGlobals.isPopUpActive = false;
        EnableObjects(true);
        Destroy(gameObject);
	}

	void TapS3Migration()
    {
        DSGlobals.isPopUpActive = false;
        EnableObjects(true);
        Destroy(gameObject);
        // With empty function names, the migration dialog's yes and no taps send no message to
        // this destroyed menu.
        DSGlobals.ShowMigrationDialogBox(parentContainerHolder, gameObject, string.Empty, string.Empty, MigrationDialog.Dialogs.Upgrade);
	}

    void TapHelp()
    {
        DSGlobals.isPopUpActive = false;
        EnableObjects(true);
        Destroy(gameObject);
        PluginsController.ShowWebPage("http://www.help-site.example/KB/Help/");
    }

    private void EnableObjects(bool isEnable)
    {
        FreezeColliders(isEnable);
    }

    /// <summary>
    /// As in MigrationDialog, the argument is the enabled state, so OnEnable passes false to
    /// freeze.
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
}
