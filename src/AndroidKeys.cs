/*
 * Escape, which Unity also raises for the Android back button, quits from the "Horses" scene and
 * loads "Horses" from any other scene.
 */
using UnityEngine;

public class AndroidKeys : MonoBehaviour
{
	void Update()
	{
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			// Exit app if on menu
			if(Application.loadedLevelName == "Horses")
			{
				Application.Quit();
			}
			else
			{
				// Return to menu
				SceneLoader.LoadLevel("Horses");
			}
		}
	}
}
