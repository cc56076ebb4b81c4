/*
 * When a shop tab is enabled, sets tabSwitched so the active cell replays OnClick, and stores the
 * tab's active item id plus its parent or item type in ShopController.selectedItem. Tab names
 * outside both lists write only the id.
 */
using UnityEngine;

public class ToggleShopItems : MonoBehaviour
{
	public string ActiveItem;
	public string currentEquipmentTab;

	void OnEnable()
	{
		ShopController.tabSwitched = true;
		StoreCurrentTab();
	}

	void StoreCurrentTab()
	{
		ShopController.selectedItem["id"] = ActiveItem;

		switch(currentEquipmentTab)
		{
			case "horse":
			case "jockey":
			case "misc":
				ShopController.selectedItem["itemparent"] = currentEquipmentTab;
				break;
			case "horseshoe":
			case "saddle":
			case "rein":
			case "helmets":
			case "boots":
			case "whip":
			case "treats":
			case "feeds":
			case "miscellaneous":
				ShopController.selectedItem["itemtype"] = currentEquipmentTab;
				ShopController.setActiveItem(ActiveItem);
				break;
		}
	}
}
