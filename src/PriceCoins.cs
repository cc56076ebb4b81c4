/*
 * Recolours the price label red on hover, white when the pointer leaves and gray when pressed.
 */
using UnityEngine;

public class PriceCoins : MonoBehaviour {
	public UILabel price;

	void OnMouseOverColor()
    {
		price.color = Color.red;
	}	
	
	void OnMouseOutColor()
    {
		price.color = Color.white;
	}	
	
	void OnPressColor()
    {
		price.color = Color.gray;
	}	
	
}
