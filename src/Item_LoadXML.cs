/*
 * Fills one slot's ItemBox from saved equipment data and an item XML file. Start runs three steps
 * in order. GetXML picks the XML by the first character of the saved status under "slot_" plus
 * this object's name. LoadXMLData parses every "items" element into the levels list. LoadSlot
 * reads the status again and, for slots under "equipped" or "Horse Equipments", copies the
 * referenced entry into the ItemBox. The object's name must therefore be its slot number.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class Item_LoadXML : MonoBehaviour {

	ItemBox itemBox;

	public TextAsset XMLToUse;
	public ItemXML itemXML;

	private Dictionary<string, string> obj;
	private List<Dictionary<string, string>> levels = new List<Dictionary<string, string>>();
	
	void Start () {
		itemBox = GetComponent<ItemBox>();

		// The icon must be found before LoadSlot, which enables it and sets its sprite name.
		itemBox.itemData.image = transform.FindChild("icon").GetComponent<UISprite>();
		GetXML ();
		LoadXMLData ();
		LoadSlot ();
	}

	void GetXML(){
		Dictionary<string, string> data = DQData.getAllEqupmentSaved ();
		string itemStatus = data ["slot_" + transform.name];
		string itemType = itemStatus.ToString ().Substring (0, 1);
				
		// A status such as "s3" selects XMLData[1], and a leading "0" selects XMLData[2]. Any
		// other character leaves XMLToUse unchanged.
		switch (itemType) {
		case "h":
			XMLToUse = itemXML.XMLData[0];
			break;
		case "s":
			XMLToUse = itemXML.XMLData[1];
			break;
		case "r":
			XMLToUse = itemXML.XMLData[2];
			break;
		case "x":
			XMLToUse = itemXML.XMLData[3];
			break;
		case "0":
			XMLToUse = itemXML.XMLData[2];
			break;
		}
	}

	void LoadXMLData(){
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.LoadXml(XMLToUse.text);
		
		XmlNodeList itemList = xmlDoc.GetElementsByTagName("items");
		
		foreach (XmlNode itemInfo in itemList){
			XmlNodeList levelsContent = itemInfo.ChildNodes;
			// One dictionary is built per "items" element. Add throws if a child name repeats, and
			// each "object" child needs a name attribute.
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
	}

	public void LoadSlot(){
		Dictionary<string, string> data = DQData.getAllEqupmentSaved ();
		string itemStatus = data ["slot_" + transform.name];
		
		string itemType = itemStatus.ToString ().Substring (0, 1);
		// The id is a single character, so only ids 0 to 9 can be stored.
		string itemID = itemStatus.ToString ().Substring (1, 1);
		
		if (transform.parent.name == "equipped" || transform.parent.name == "Horse Equipments") {
			// A "00" status leaves the slot untouched.
			if (itemStatus != "00") {
				itemBox.itemData.image.enabled = true;
				itemBox.itemData.itemStatus = ItemData.ItemStatus.Equipped;
				assignData (int.Parse(transform.name), itemType, int.Parse(itemID));
			}
		}
	}

	private void assignData(int slot, string itemType, int id){
		string name = string.Empty;
		string details = string.Empty;
		string addXP = string.Empty;
		string icon = string.Empty;
		string price = string.Empty;
		string[] stats = new string[6];
		
		// levels is indexed by position in the XML, not by the id text.
		levels[id].TryGetValue("name", out name);
		levels[id].TryGetValue("details", out details);
		levels[id].TryGetValue("addxp", out addXP);
		levels[id].TryGetValue("icon", out icon);
		levels[id].TryGetValue("price", out price);
		
		// Every stat reads the same itemStats text. Below, stat i is the i-th part after splitting
		// on '-', so that text needs at least six parts.
		for (int i = 0; i < 6; i++) {
			levels[id].TryGetValue("itemStats", out stats[i]);
		}

		ItemData.ItemType type = ItemData.ItemType.None;
		switch(itemType){
			case "h": type = ItemData.ItemType.HorseShoe; break;
			case "s": type = ItemData.ItemType.Saddle; break;
			case "r": type = ItemData.ItemType.Rein; break;
			case "x": type = ItemData.ItemType.Special; break;
		}

		itemBox.itemData.name = name.ToString();
		itemBox.itemData.image.spriteName = icon;
        itemBox.itemData.itemType = type;
		itemBox.itemData.description = details.ToString();
		itemBox.itemData.id = id;
		// int.Parse throws if the entry has no price.
		itemBox.itemData.price = int.Parse (price);
		// Durability is looked up by the lower-case type name, e.g. "saddle".
		itemBox.itemData.durability = DQData.getEquipmentDurability (type.ToString().ToLower(), id);

		for (int i = 0; i < 6; i++) {
			itemBox.itemData.stats_value[i] = int.Parse(stats[i].ToString().Split('-')[i]);
		}

	}
}
