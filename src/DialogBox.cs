/*
 * A modal dialog. DSGlobals fills the public fields right after instantiating it. Start hides
 * objects tagged tagHide, disables every collider except active tagPopup ones, writes the texts
 * and shows one of two button holders. TapYes and TapNo send the stored method name to funcHolder,
 * restore the hidden objects and colliders, and destroy the dialog.
 */
using UnityEngine;
using System.Collections;

public class DialogBox : MonoBehaviour {

	/// <summary>
	/// Each value matches the index of the ButtonHolders entry it activates: 0 for yes/no, 1 for
	/// OK.
	/// </summary>
	public enum Dialogs {
		YesNo = 0,
		OK = 1
	}

	public string title;
	public string message;
	public string yesText;
	public string noText;
	public string okText;
	public string yesFuncName;
	public string noFuncName;
	public GameObject funcHolder;
	public GameObject[] ButtonHolders;
	public GameObject[] hideObjects;
	public UILabel lblTitle;
	public UILabel lblMessage;
	public UILabel lblYesActive;
	public UILabel lblNoActive;
	public UILabel lblOkActive;
	public Dialogs dialog;
	/// <summary>
	/// Remembers the objects this dialog deactivated, because FindObjectsOfType does not return
	/// inactive objects and could not find them again.
	/// </summary>
	private ArrayList hideInCamera = new ArrayList();

	void Start(){
		EnableObjects(false);
		lblTitle.text = title;
		lblMessage.text = message;
		switch(dialog){
			case Dialogs.YesNo:
				ButtonHolders[0].SetActive(true);
				ButtonHolders[1].SetActive(false);
				lblYesActive.text = yesText;
				lblNoActive.text = noText;
				break;
			case Dialogs.OK:
				ButtonHolders[0].SetActive(false);
				ButtonHolders[1].SetActive(true);
				lblOkActive.text = okText;
				break;
		}
	}

	/// <summary>
	/// The callback runs before state is restored. Destroy is deferred, so the rest of the method
	/// still runs. A dialog opened by the callback hides objects again in its own Start, which runs
	/// later.
	/// </summary>
	void TapYes(){
		if(yesFuncName != string.Empty){
			funcHolder.SendMessage(yesFuncName);
		}
		EnableObjects(true);
		Destroy(gameObject);
	}

	void TapNo(){
		if(noFuncName != string.Empty){
			funcHolder.SendMessage(noFuncName);
		}
		EnableObjects(true);
		Destroy(gameObject);
	}

	void EnableObjects(bool isEnable){
		ShowObjects(isEnable);
		FreezeColliders(isEnable);
	}

	/// <summary>
	/// Here true enables colliders. Active tagPopup colliders stay enabled either way, so the
	/// dialog's own buttons keep working.
	/// </summary>
	void FreezeColliders(bool isFreeze){
		var colliders = FindObjectsOfType(typeof(Collider)) as Collider[];
		foreach (var col in colliders){
			if(col.tag == "tagPopup" && col.transform.gameObject.activeInHierarchy)
			{
				col.enabled = true;
			}
			else
			{
				col.enabled = isFreeze;
			}
		}
	}

	/// <summary>
	/// Hiding sets active objects tagged tagHide inactive and records them. Showing reactivates
	/// only the recorded objects.
	/// </summary>
	void ShowObjects(bool isShow){
		if(isShow){
			foreach(GameObject obj in hideInCamera){
				obj.SetActive(true);
			}
		}else{
			var objects = FindObjectsOfType(typeof(GameObject)) as GameObject[];
			foreach(GameObject obj in objects){
				if(obj.tag == "tagHide"){
					obj.SetActive(isShow);
					hideInCamera.Add(obj);
				}
			}
		}
	}
}
