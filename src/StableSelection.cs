/*
 * Shows one tier's tile in the stable picker; StableController switches it between three looks.
 * Bought and Current hide the price and remove the UIButtonInvoke component, so the tile can no
 * longer start a purchase. Current also shows the checkmark and the active sprite.
 */
using UnityEngine;

public class StableSelection : MonoBehaviour
{
	public GameObject priceObj;
	public string activeSpriteName;
	public string inactiveSpriteName;
	public UISprite icon;
	public GameObject checkmark;
	public UILabel price;
	
	public void Bought()
	{
		checkmark.SetActive(false);
		icon.spriteName = inactiveSpriteName;
		
		UIButtonInvoke invokeButton = this.gameObject.GetComponent<UIButtonInvoke>();
		if(invokeButton != null)
			Destroy(invokeButton);
		
		priceObj.SetActive(false);
	}
	
	public void Current()
	{
		checkmark.SetActive(true);
		icon.spriteName = activeSpriteName;
		
		UIButtonInvoke invokeButton = this.gameObject.GetComponent<UIButtonInvoke>();
		if(invokeButton != null)
			Destroy(invokeButton);
		
		priceObj.SetActive(false);
	}
	
	/// <summary>
	/// Leaves the price alone and does not restore a button that was already removed.
	/// </summary>
	public void Unbought()
	{
		checkmark.SetActive(false);
		icon.spriteName = inactiveSpriteName;
	}
	
	public void UpdatePrice(int newPrice)
	{
		this.price.text = newPrice.ToString();
	}
}
