/*
 * While enabled, the dialog disables every collider except active ones tagged tagPopup. It
 * re-enables them all when disabled, and destroys itself when a new scene loads.
 */
using UnityEngine;

public class LobbyDialog : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnEnable()
	{
		FreezeColliders (true);
	}
	
	void OnDisable()
	{
		FreezeColliders (false);
	}

	void OnLevelWasLoaded () 
	{
		Destroy(gameObject);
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
}
