using UnityEngine;

/// <summary>
/// A tab button: a tap shows its window and hides the windows of the other tab buttons beside
/// it. tabToOpen names the window that the next scene opens first.
/// </summary>
public class UIWindowButtonCustom : MonoBehaviour
{
	public static string tabToOpen = string.Empty;
	public GameObject window;

	void Start()
	{
		if (window != null && window.name == tabToOpen)
		{
			tabToOpen = string.Empty;
			OnClick();
		}
	}

	void OnClick()
	{
		foreach (UIWindowButtonCustom tab in transform.parent.GetComponentsInChildren<UIWindowButtonCustom>(true))
			if (tab.window != null)
				tab.window.SetActive(tab == this);
	}
}
