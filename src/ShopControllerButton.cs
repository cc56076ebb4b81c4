/*
 * Handles the buy button: a click opens a purchase confirmation, and static methods let the shop
 * enable or disable the button. Awake stores thisTransform in a static field, so DisableButton and
 * EnableButton act on the last button to wake and throw NullReferenceException if none has.
 */
using UnityEngine;

public class ShopControllerButton : MonoBehaviour {
	public UIImageButton PurchasedButton;
	public ShopController shopController;
	public Transform thisTransform;

	public static bool isOwned = false;
	public static Transform cacheTransform;

	void Awake()
	{
		cacheTransform = thisTransform;
	}
	
	void Update() {

	}
	
	void OnClick()
	{
		string btnName = transform.name;

		if (btnName == "PurchasedButton") {
			string ItemPriceType = (string)ShopController.selectedItem["pricetype"];
			string ItemPrice = ShopController.currentItemCost;
			
			// A cost of 1 or less takes a singular currency name, as in "for 1 Coin?"; int.Parse
			// throws if the cost text is not a number.
			if (int.Parse(ItemPrice) <= 1) {
				if (ItemPriceType == "Coins") {
					ItemPriceType = "Coin";
				}
				else if (ItemPriceType == "Diamonds") {
					ItemPriceType = "Diamond";
				}
			}
			
			string dialogTitle = "Buy: " + ShopController.currentItemName;
			string dialogMessage = "Do you want to buy this item for " + ItemPrice + " " + ItemPriceType + "?";
			
			shopController.ShowDialogBox(dialogTitle, dialogMessage);
		}
	}

	public static void DisableButton()
	{
		cacheTransform.GetComponent<Collider>().enabled = false;
		cacheTransform.FindChild("Background").gameObject.SetActive(false);
		cacheTransform.FindChild("ShopIcon").gameObject.SetActive(false);
	}

	public static void EnableButton()
	{
		GameObject TutorialObj = GameObject.Find("UI Root (Tutorial)(Clone)");
		// An enabled button is refreshed, while a disabled one is re-enabled only when the
		// tutorial root is absent or inactive.
		if (cacheTransform.GetComponent<Collider>().enabled ||
			(cacheTransform.GetComponent<Collider>().enabled == false &&
			(TutorialObj == null || TutorialObj.activeInHierarchy == false))) {
			cacheTransform.GetComponent<Collider>().enabled = true;
			cacheTransform.FindChild("Background").gameObject.SetActive(true);
			cacheTransform.FindChild("ShopIcon").gameObject.SetActive(true);
		}
	}
}
