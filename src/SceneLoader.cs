using UnityEngine;

/// <summary>
/// Loads a scene and remembers the one it leaves, so a screen such as the shop can go back to it.
/// </summary>
public static class SceneLoader
{
	public static string lastSceneName = string.Empty;

	public static void LoadLevel(string sceneName)
	{
		lastSceneName = Application.loadedLevelName;
		Application.LoadLevel(sceneName);
	}
}
