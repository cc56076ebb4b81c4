/*
 * A treat's buy button that grows in from near-zero scale when ReScale is called; a click stores
 * an ancestor's name in activeFeedTab, then opens the Shop scene.
 */
using UnityEngine;

public class BuyFood : MonoBehaviour
{
	public static string activeFeedTab=null;
	public TreatController treat;

	void Awake ()
	{
		treat = transform.parent.GetComponent<TreatController> ();
	}

	public void ReScale ()
	{
		var defaultScale = new Vector3 (0.01f, 0.01f, 0.01f);
		transform.localScale = defaultScale;
		TweenScale.Begin (gameObject, 0.7f, new Vector3 (1.5f, 1.5f, 1.5f));
	}
	
	void  OnClick ()
	{
		// The name comes from five levels up, so moving this button in the hierarchy changes the
		// stored tab.
		activeFeedTab = transform.parent.parent.parent.parent.parent.name.ToString();
		SceneLoader.LoadLevel ("Shop");
	}

	void OnDrop ()
	{
		UICursor_Custom.Clear ();
	}
}
