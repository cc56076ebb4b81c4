/*
 * Shows the purchased items of one equipment type in this object's child slots. The type and its
 * XML file come from the name of the object three levels up, such as "02_Saddle". Start fills
 * itemSlots from the children, then CheckPurchasedItems loads each purchase into slot i. Next,
 * CheckEquipped resets and hides purchased entries that are saved in an equipment slot; it needs
 * itemBox from the step before. ItemSpecificEquip later calls EnableItem and LoadXMLData to show
 * an item again after it leaves a slot.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class Items_PurchasedController : MonoBehaviour {

	public Transform[] itemSlots;
	[HideInInspector]
	public ItemBox[] itemBox;

	public TextAsset XMLData;

	private Dictionary<string, string> obj;
	/// <summary>
	/// Parsed entries accumulate here across LoadXMLData calls and are never cleared, so the lowest
	/// indices keep the first parse.
	/// </summary>
	private List<Dictionary<string, string>> levels = new List<Dictionary<string, string>>();
	
	void Start () {
		AssignItemSlots ();
		CheckPurchasedItems ();
		CheckEquipped ();

	}

	void AssignItemSlots(){
		itemSlots = new Transform[transform.childCount];
		for (int i=0; i<itemSlots.Length; i++) {
			itemSlots[i] = transform.GetChild(i);
		}
	}
	void CheckPurchasedItems(){
		string itemType = string.Empty;
		// Any other name leaves itemType empty and XMLData unchanged.
		switch (transform.parent.parent.parent.name) {
		case "01_HorseShoe":
			itemType = "horseshoe";
			XMLData = GetComponent<ItemXML>().XMLData[0];
			break;
		case "02_Saddle":
			itemType = "saddle";
			XMLData = GetComponent<ItemXML>().XMLData[1];
			break;
		case "03_Rein":
			itemType = "rein";
			XMLData = GetComponent<ItemXML>().XMLData[2];
			break;
		case "04_Special":
			itemType = "special";
			XMLData = GetComponent<ItemXML>().XMLData[3];
			break;
		}

		List<Dictionary<string, string>> purchasedDataList = DQData.getPurchasedData(itemType);
		// The array is sized to the number of purchases, so there must be at least that many child
		// slots.
		itemBox = new ItemBox[purchasedDataList.Count];
		if (purchasedDataList.Count > 0) {
			for(int i=0; i<purchasedDataList.Count; i++){
				// These arrays are rebuilt on each pass, and only element i is filled and read.
				string[] id = new string[purchasedDataList.Count];
				string[] durability = new string[purchasedDataList.Count];

				purchasedDataList[i].TryGetValue("id", out id[i]);
				purchasedDataList[i].TryGetValue("durability", out durability[i]);

				itemBox[i] = itemSlots[i].GetComponent<ItemBox>();
				itemBox[i].itemData.image = itemSlots[i].FindChild("icon").GetComponent<UISprite>();
				// The saved purchase id selects the XML entry by position, and slot i shows it.
				LoadXMLData(int.Parse (id[i]), i);
				EnableItem(i, true);
			}
		} 
	}

	public void CheckEquipped(){
		Dictionary<string, string> data = DQData.getAllEqupmentSaved ();
		string itemType = string.Empty;
		
		switch (transform.parent.parent.parent.name) {
		case "01_HorseShoe":
			itemType = "horseshoe";
			XMLData = GetComponent<ItemXML>().XMLData[0];
			break;
		case "02_Saddle":
			itemType = "saddle";
			XMLData = GetComponent<ItemXML>().XMLData[1];
			break;
		case "03_Rein":
			itemType = "rein";
			XMLData = GetComponent<ItemXML>().XMLData[2];
			break;
		case "04_Special":
			itemType = "special";
			XMLData = GetComponent<ItemXML>().XMLData[3];
			break;
		}
		
		List<Dictionary<string, string>> purchasedDataList = DQData.getPurchasedData(itemType);
		
		// Keys are assumed to run from "slot_0" to one less than the saved count; a missing key
		// makes the indexer throw.
		string[] itemStatus = new string[data.Count];
		for (int i = 0; i < data.Count; i++) {
			itemStatus[i] = data ["slot_" + i];
			//Retrieve itemType and itemID
			string _itemType = itemStatus[i].ToString ().Substring (0, 1);
			// Status "r1" gives type "r" and id 1, that is, Rein item 1.
			string _itemID = itemStatus[i].ToString ().Substring (1, 1);
			ItemData.ItemType iType = ItemData.ItemType.None;
			
			switch(_itemType){
			case "h": iType = ItemData.ItemType.HorseShoe; break;
			case "s": iType = ItemData.ItemType.Saddle; break;
			case "r": iType = ItemData.ItemType.Rein; break;
			case "x": iType = ItemData.ItemType.Special; break;
			}
			
			for(int j=0; j<purchasedDataList.Count; j++){
				// A purchased box matching an equipped status is reset and its icon hidden, so it
				// does not show in both places.
				if(itemBox[j].itemData.itemType == iType && itemBox[j].itemData.id == int.Parse(_itemID)){
					itemBox[j].itemData.ResetData();
					EnableItem(j, false);
				}
			}
			
			
		}		
	}

	public void EnableItem(int index, bool enabled){
		// Only the icon sprite is toggled; the slot and its data stay in place.
		itemSlots [index].FindChild ("icon").gameObject.GetComponent<UISprite> ().enabled = enabled;
	}

	public void LoadXMLData(int id, int index){
		
		
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.LoadXml(XMLData.text);
		
		XmlNodeList itemList = xmlDoc.GetElementsByTagName("items");
		
		// The whole file is parsed again on every call.
		foreach (XmlNode itemInfo in itemList){
			XmlNodeList levelsContent = itemInfo.ChildNodes;
			obj = new Dictionary<string, string>();
			
			foreach (XmlNode levelContent in levelsContent){
				if(levelContent.Name == "id"){
					obj.Add("id", levelContent.InnerText);
				}
				if (levelContent.Name == "name"){
					obj.Add("name", levelContent.InnerText);
				}
				
				if (levelContent.Name == "details"){
					obj.Add("details", levelContent.InnerText);
				}
				
				if (levelContent.Name == "itemStats"){
					obj.Add("itemStats", levelContent.InnerText);
				}
				
				if (levelContent.Name == "object"){
					
					switch(levelContent.Attributes["name"].Value){
					case "price":
						obj.Add("price", levelContent.InnerText);
						break;
					case "pricedetails":
						obj.Add("pricedetails", levelContent.InnerText);	
						break;
					case "addxp":
						obj.Add("addxp", levelContent.InnerText);	
						break;
					case "icon":
						obj.Add("icon", levelContent.InnerText);	
						break;
					}
				}
				
			}
			levels.Add(obj);
		}
		

		//ASSIGNED TO ItemData Class
		string name = string.Empty;
		string description = string.Empty;
		string itemID = string.Empty;
		string icon = string.Empty;
		string price = string.Empty;
		ItemData.ItemType type = ItemData.ItemType.None;
		// The type again comes from the name three levels up, not from the XML.
		switch (transform.parent.parent.parent.name) {
		case "01_HorseShoe":  type = ItemData.ItemType.HorseShoe; break;
		case "02_Saddle": type = ItemData.ItemType.Saddle; break;
		case "03_Rein": type = ItemData.ItemType.Rein; break;
		case "04_Special": type = ItemData.ItemType.Special; break;
		}
		string[] stats = new string[6];
		
		// The lookup uses list position id. The id stored below is the entry's own id text, which
		// CheckEquipped compares against.
		levels[id].TryGetValue("name", out name);
		levels[id].TryGetValue("details", out description);
		levels[id].TryGetValue("id", out itemID);
		levels[id].TryGetValue("icon", out icon);
		levels[id].TryGetValue("price", out price);
		
		for (int i = 0; i < 6; i++) {
			levels[id].TryGetValue("itemStats", out stats[i]);
		}

		itemBox[index].itemData.name = name.ToString();
		itemBox[index].itemData.image.spriteName = icon;
		itemBox[index].itemData.itemType = type;
		itemBox[index].itemData.description = description.ToString();
		itemBox[index].itemData.itemStatus = ItemData.ItemStatus.Unequipped;
		itemBox[index].itemData.id = int.Parse (itemID.ToString());
		itemBox[index].itemData.price = int.Parse (price.ToString());
		// Durability uses the lower-case type name and the entry's id text.
		itemBox[index].itemData.durability = DQData.getEquipmentDurability (type.ToString().ToLower(), int.Parse(itemID.ToString()));
		
		// Stat i is the i-th '-'-separated part of the same itemStats text.
		for (int i = 0; i < 6; i++) {
			itemBox[index].itemData.stats_value[i] = int.Parse(stats[i].ToString().Split('-')[i]);
		}

	}
}
