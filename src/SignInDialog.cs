/*
 * Sign-in popup that blocks all colliders except active tagPopup ones while enabled. On cancel or
 * sign-in it restores them and destroys itself; sign-in calls PlayGameServices.authenticate.
 */
using UnityEngine;
using Prime31;

public class SignInDialog : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	void OnEnable()
	{
		FreezeColliders(true);
	}
	
	void OnDisable()
	{
		FreezeColliders(false);
	}
	
	/// <summary>
	/// Destroys itself whenever a level finishes loading.
	/// </summary>
	void OnLevelWasLoaded()
	{
		Destroy (this.gameObject);
	}
	
	void TapCancel()
	{
		FreezeColliders(false);
		Destroy(this.gameObject);
	}


	void SignInGS()
	{
		PlayGameServices.authenticate();
		FreezeColliders(false);
		Destroy(this.gameObject);
	}
	
	void FreezeColliders(bool isFreeze)
	{
		Collider[] allColliders = FindObjectsOfType(typeof (Collider)) as Collider[];
		foreach(Collider col in allColliders)
		{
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
