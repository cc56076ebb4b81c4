/*
 * Keeps only one item of a given type in the equipped slots. After a drop, every other child slot
 * holding the same type is cleared and saved, and the displaced item is shown again in the
 * matching purchased list. Items_TabController sets lastItemSlot and lastItemType before it calls
 * CheckDuplicates, which relies on the ItemBox array built in Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemSpecificEquip : MonoBehaviour {

	private ItemBox[] itemBox;
	public Items_PurchasedController[] itemsPurchased;
	public int lastItemSlot;
	public ItemData.ItemType lastItemType;


	void Start () {
		// Slot i is the i-th child, so lastItemSlot must follow child order.
		itemBox = new ItemBox[transform.childCount];
		for (int i=0; i<itemBox.Length; i++) {
			itemBox[i] = transform.GetChild(i).GetComponent<ItemBox>();
		}
	}

	public void CheckDuplicates(){
		int index = 0; int id = 0;
		int indexChecker = 0;
		string typeString = null;
		ArrayList indexTypeContainer = new ArrayList ();

		for (int i=0; i<itemBox.Length; i++) {
			if(i != lastItemSlot){
				if(itemBox[i].itemData.itemType == lastItemType){
					id = itemBox[i].itemData.id;
					indexChecker = i;
					itemBox[i].ClearAndSaveSlot(i.ToString());
					itemBox[i].itemData.image.enabled = false;
					itemBox[i].itemData.background.color = new Color(1,1,1);

					// Maps the type to its purchased-list index and data key, e.g. Saddle gives
					// "1-saddle". itemsPurchased must therefore be ordered horseshoe, saddle,
					// rein, special.
					switch(lastItemType){
						case ItemData.ItemType.HorseShoe: 
							index = 0; typeString = "horseshoe";
							break;
						case ItemData.ItemType.Saddle: 
							index = 1; typeString = "saddle";
							break;
						case ItemData.ItemType.Rein: 
							index = 2; typeString = "rein";
							break;
						case ItemData.ItemType.Special: 
							index = 3; typeString = "special";
							break;
						default: 
							break;
					}

					indexTypeContainer.Add(index + "-" + typeString);
				}
			}
		}
		if (indexTypeContainer.Count > 0) {
			string[] split = null;
			// Only the first entry is used, since every entry shares lastItemType; id and
			// indexChecker hold the last slot cleared.
			split = indexTypeContainer [0].ToString ().Split (new char[] { '-' });
			List<Dictionary<string,string>> purchasedDataList = DQData.getPurchasedData(split[1]);
			for(int i=0; i<purchasedDataList.Count; i++){
				string data = null;
				purchasedDataList[i].TryGetValue("id", out data);
				if(id == int.Parse(data)){
					itemsPurchased[int.Parse(split[0])].EnableItem(i, true);
					itemsPurchased[int.Parse(split[0])].LoadXMLData(itemBox[indexChecker].itemData.id, i);
					itemsPurchased[int.Parse(split[0])].itemBox[i].UpdateColor();
				}
			}
			// The reset comes last because LoadXMLData above still reads this box's id.
			itemBox[indexChecker].itemData.ResetData();
		}
		indexTypeContainer.Clear ();

	}
}
