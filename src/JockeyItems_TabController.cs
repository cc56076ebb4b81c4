/*
 * Shows the equipment tab that matches the pressed item's type. On drop, it records the item's
 * slot and type in the equip panel before checking durability and duplicates.
 */
using UnityEngine;

public class JockeyItems_TabController : MonoBehaviour {
	
	JockeyItemBox itemBox;
	public GameObject[] itemTabs;
	public JockeyItemSpecificEquip itemSpecific;
	
	void Start () {
		itemBox = GetComponent<JockeyItemBox>();
	}
	
	void OnPress(bool pressed){
		if(pressed){
			// itemTabs must hold three entries, for helmet, boots and whip in that order; any
			// other item type leaves the tabs unchanged.
			switch(itemBox.itemData.itemType){
			case JockeyItemData.JockeyItemType.Helmet:				
				itemTabs[0].SetActive(true);
				itemTabs[1].SetActive(false);
				itemTabs[2].SetActive(false);				
				break;
			case JockeyItemData.JockeyItemType.Boots:
				itemTabs[0].SetActive(false);
				itemTabs[1].SetActive(true);
				itemTabs[2].SetActive(false);				
				break;
			case JockeyItemData.JockeyItemType.Whip:				
				itemTabs[0].SetActive(false);
				itemTabs[1].SetActive(false);
				itemTabs[2].SetActive(true);				
				break;
			}				
		}		
	}
	
	void OnDrop(){		
		// The slot number is the item object's name parsed as an int, so a non-numeric name throws
		// a FormatException. Slot and type are stored even for type None.
		itemSpecific.lastItemSlot = int.Parse(itemBox.itemData.transform.name);
		itemSpecific.lastItemType = itemBox.itemData.itemType;		
		if(itemBox.itemData.itemType != JockeyItemData.JockeyItemType.None){
			StartCoroutine(itemBox.CheckDurability());		
			itemSpecific.CheckDuplicates();		
		}	
	}
}
