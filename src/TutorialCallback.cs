/*
 * Added to a highlighted tutorial object, this waits for the configured click, press, release or
 * drop, then fades out the tutorial UI and removes itself. A static list records every instance so
 * DestroyAll can remove them together.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialCallback : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnPressOn,
		OnPressOff,
		OnDrop,
	}
	public Trigger trigger;
	private static List<TutorialCallback> instances;
	
	void Start ()
	{
		if (instances == null)
		{
			instances = new List<TutorialCallback>();
		}
		
		(instances).Add(this);
	}
	
	public static void DestroyAll ()
	{
		if (instances != null)
		{
			foreach (TutorialCallback tc in instances)
			{
				Destroy(tc);
			}
		}
		
		instances = null;
	}
	
	void OnClick()
	{
		if (trigger == Trigger.OnClick)
		{
			InvokeFadeOut();
		}
	}

	void OnPress (bool pressed)
	{
		if ((pressed && trigger == Trigger.OnPressOn) ||
		    (!pressed && trigger == Trigger.OnPressOff))
		{
			InvokeFadeOut();
		}
	}

	void OnDrop()
	{
		if (trigger == Trigger.OnDrop)
		{
			InvokeFadeOut();
		}
	}
	
	private void InvokeFadeOut ()
	{
		if (TutorialUIController.instance != null)
		{
			TutorialUIController.instance.FadeOut();
		}
		
		// Removing itself means each trigger fires only once.
		Destroy(this);
	}
}
