/*
 * Click handler that records a tab to open, then loads a scene.
 */
using UnityEngine;

public class Button_SceneLoader : MonoBehaviour
{
	public string sceneToLoad;
	public string tabToOpen;
	
	void OnClick()
	{
		UIWindowButtonCustom.tabToOpen = tabToOpen;
		SceneLoader.LoadLevel(sceneToLoad);
	}
}
