/*
 * Tab button that loads one of three feeding scenes chosen by its own GameObject name; any other
 * name does nothing.
 */
using UnityEngine;

public class Feeding_TabController : MonoBehaviour
{
	private void OnClick ()
	{
		if(transform.name == "HorseTabButton")
		{
			SceneLoader.LoadLevel("FeedingTab1");
		}
		if(transform.name == "UserTabButton")
		{
			SceneLoader.LoadLevel("FeedingTab2");
		}
		
		if(transform.name == "UserTabStable")
		{
			SceneLoader.LoadLevel("FeedingTab3");
		}
	}
}
