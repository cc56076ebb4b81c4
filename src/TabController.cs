/*
 * Switches scenes from a tab button. OnClick compares the object's own name with three button
 * names and loads the matching scene; any other name does nothing.
 */
using UnityEngine;

public class TabController : MonoBehaviour 
{	
	// Use this for initialization
	private void Start () 
	{
		
	}
	
	// Update is called once per frame
	private void Update () 
	{
		
	}
	
	private void OnClick()
	{
		if (transform.name == "HorseTabButton")
		{
			SceneLoader.LoadLevel("TabHorse");	
		}
		
		if (transform.name == "UserTabButton")
		{
			SceneLoader.LoadLevel("TabUser");	
		}

		if (transform.name == "UserTabStable")
		{
			SceneLoader.LoadLevel("TabStable");	
		}
	}
	
}
