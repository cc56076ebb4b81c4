using UnityEngine;

/// <summary>
/// The sprite that follows the touch while an item is dragged: Set shows it, Clear hides it.
/// </summary>
public class UICursor_Custom : MonoBehaviour
{
	public static UIAtlas atlas;
	public static string spriteName;
	private static UICursor_Custom instance;
	public UISprite sprite;

	void Awake()
	{
		instance = this;
	}

	public static void Set(UIAtlas newAtlas, string newSprite)
	{
		atlas = newAtlas;
		spriteName = newSprite;
		if (instance != null && instance.sprite != null)
		{
			instance.sprite.atlas = newAtlas;
			instance.sprite.spriteName = newSprite;
			instance.sprite.enabled = true;
		}
	}

	public static void Clear()
	{
		atlas = null;
		spriteName = null;
		if (instance != null && instance.sprite != null)
			instance.sprite.enabled = false;
	}
}
