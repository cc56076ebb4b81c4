/*
 * Handles press and drop events on one equipment slot. A press shows the purchased tab for the
 * slot's item type; a drop records the slot on ItemSpecificEquip and runs its checks.
 */
using UnityEngine;

public class Items_TabController : MonoBehaviour {

	public GameObject[] itemTabs;
	private ItemBox itemBox;
	public ItemSpecificEquip itemSpecific;

	void Start () {
		itemBox = GetComponent<ItemBox>();
	}

	void OnPress(bool pressed){
		if (pressed) {
			// itemTabs needs four tabs ordered horseshoe, saddle, rein, special; a None item
			// leaves every tab as it is.
			switch(itemBox.itemData.itemType){
			case ItemData.ItemType.HorseShoe:
				itemTabs[0].SetActive(true);
				itemTabs[1].SetActive(false);
				itemTabs[2].SetActive(false);
				itemTabs[3].SetActive(false);
				break;
			case ItemData.ItemType.Saddle:
				itemTabs[0].SetActive(false);
				itemTabs[1].SetActive(true);
				itemTabs[2].SetActive(false);
				itemTabs[3].SetActive(false);
				break;
			case ItemData.ItemType.Rein:
				itemTabs[0].SetActive(false);
				itemTabs[1].SetActive(false);
				itemTabs[2].SetActive(true);
				itemTabs[3].SetActive(false);
				break;
			case ItemData.ItemType.Special:
				itemTabs[0].SetActive(false);
				itemTabs[1].SetActive(false);
				itemTabs[2].SetActive(false);
				itemTabs[3].SetActive(true);
				break;
			}
		}
	}

	void OnDrop(){
		// These fields are set first because CheckDuplicates reads them, and the slot name must
		// parse as an integer.
		itemSpecific.lastItemSlot = int.Parse (itemBox.itemData.transform.name);
		itemSpecific.lastItemType = itemBox.itemData.itemType;

		if (itemBox.itemData.itemType != ItemData.ItemType.None) {
			StartCoroutine (itemBox.CheckDurability ());
			// Special items skip the duplicate check, so several can stay equipped.
			if (itemBox.itemData.itemType != ItemData.ItemType.Special) {
				itemSpecific.CheckDuplicates ();
			}
		}
	}
}
