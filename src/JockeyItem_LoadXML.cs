/*
 * Restores a saved equipment slot when the scene starts. It reads this slot's saved string and
 * picks the helmet, boots or whip XML by its first letter. It then parses every item of that XML
 * into levels. For boxes under "equipped" or "Horse Equipments", it fills the sibling
 * JockeyItemBox with the item whose position equals the saved id. The three calls in Start must
 * run in that order, since parsing needs XMLToUse and LoadSlot needs levels.
 */
using UnityEngine;
using System.Xml;

public class JockeyItem_LoadXML : MonoBehaviour
{
    JockeyItemBox itemBox;
    public TextAsset XMLToUse;
    public ItemXML itemXML;

    void Start()
    {
        itemBox = GetComponent<JockeyItemBox>();

        //initialize
        itemBox.itemData.image = transform.FindChild("icon").GetComponent<UISprite>();

        //item details
        GetXML();
        LoadXMLData();
        LoadSlot();
    }

    private void GetXML()
    {
        System.Collections.Generic.Dictionary<string, string> saveDataDict = DQData.getAllJockeyEqupmentSaved();
        string slotData = saveDataDict["slot_" + transform.name];
        // The first character picks the XML: h, b and w map to XMLData entries 0, 1 and 2.
        string slot = slotData.ToString().Substring(0, 1);

        switch (slot)
        {
            case "h":
                XMLToUse = itemXML.XMLData[0];
                break;

            case "b":
                XMLToUse = itemXML.XMLData[1];
                break;

            case "w":
                XMLToUse = itemXML.XMLData[2];
                break;

            // An empty slot ("00") still loads the whip XML, though LoadSlot then assigns nothing.
            case "0":
                XMLToUse = itemXML.XMLData[2];
                break;
        }
    }

    private System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> levels = new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>();

    private void LoadXMLData()
    {
        // create var and load data from resource file
        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver, external DTDs and entities referenced by the XML are not fetched.
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(XMLToUse.text);

        // Each <items> element becomes one dictionary in levels, so an item's position in the file
        // is its index there.
        XmlNodeList nodeList = xmlDoc.GetElementsByTagName("items");

        foreach (XmlNode node in nodeList)
        {
            XmlNodeList subNodeList = node.ChildNodes;
            System.Collections.Generic.Dictionary<string, string> obj;
            obj = new System.Collections.Generic.Dictionary<string, string>();

            foreach (XmlNode subNode in subNodeList)
            {
                // A repeated tag inside one item makes Dictionary.Add throw.
                if (subNode.Name == "id")
                    obj.Add("id", subNode.InnerText);

                if (subNode.Name == "name")
                    obj.Add("name", subNode.InnerText);

                if (subNode.Name == "details")
                    obj.Add("details", subNode.InnerText);

                if (subNode.Name == "itemStats")
                    obj.Add("itemStats", subNode.InnerText);

                // <object> children are told apart by their name attribute; names other than the
                // four listed are ignored.
                if (subNode.Name == "object")
                {
                    switch (subNode.Attributes["name"].Value)
                    {
                        case "price":
                            obj.Add("price", subNode.InnerText);
                            break;
                        case "pricedetails":
                            obj.Add("pricedetails", subNode.InnerText);
                            break;
                        case "addxp":
                            obj.Add("addxp", subNode.InnerText);
                            break;
                        case "icon":
                            obj.Add("icon", subNode.InnerText);
                            break;
                    }
                }
            }
            levels.Add(obj);
        }
    }

    public void LoadSlot()
    {
        System.Collections.Generic.Dictionary<string, string> saveDataDict = DQData.getAllJockeyEqupmentSaved();
        string slotData = saveDataDict["slot_" + transform.name];
        string slot = slotData.ToString().Substring(0, 1);
        // Only the single character after the letter is read, so this format holds ids 0 to 9;
        // "h3" gives type h and id 3.
        string itemId = slotData.ToString().Substring(1, 1);

        if (transform.parent.name == "equipped" || transform.parent.name == "Horse Equipments")
        {
            if (slotData != "00")
            {
                itemBox.itemData.image.enabled = true;
                itemBox.itemData.itemStatus = JockeyItemData.JockeyItemStatus.Equipped;

                // The transform name must parse as an integer here.
                assignData(int.Parse(transform.name), slot, int.Parse(itemId));
            }
        }
    }

    private void assignData(int slot, string itemType, int id)
    {
        string name = string.Empty;
        string desc = string.Empty;
        string addXP = string.Empty;
        string image = string.Empty;
        string price = string.Empty;
        string[] stats = new string[6];

        // The id indexes levels directly, so it must equal the item's position in the XML; a key
        // missing from the item leaves the string null.
        levels[id].TryGetValue("name", out name);
        levels[id].TryGetValue("details", out desc);
        levels[id].TryGetValue("addxp", out addXP);
        levels[id].TryGetValue("icon", out image);
        levels[id].TryGetValue("price", out price);

        for (int i = 0; i < 6; i++)
        {
            // All six entries receive the same itemStats text; the loop at the end picks piece i
            // of it.
            levels[id].TryGetValue("itemStats", out stats[i]);
        }

        JockeyItemData.JockeyItemType jockeyType = JockeyItemData.JockeyItemType.None;

        switch (itemType)
        {
            case "h":
                jockeyType = JockeyItemData.JockeyItemType.Helmet;
                break;

            case "b":
                jockeyType = JockeyItemData.JockeyItemType.Boots;
                break;

            case "w":
                jockeyType = JockeyItemData.JockeyItemType.Whip;
                break;
        }

        itemBox.itemData.name = name.ToString();
        itemBox.itemData.image.spriteName = image;
        itemBox.itemData.itemType = jockeyType;
        itemBox.itemData.description = desc.ToString();
        itemBox.itemData.id = id;
        itemBox.itemData.price = int.Parse(price.ToString());

        string durabilityKey = jockeyType.ToString().ToLower();

        if (durabilityKey == "helmet")
        { durabilityKey = "helmets"; }

        // Durability comes from save data, not from the XML, keyed by the plural type name as in
        // JockeyItemBox.
        itemBox.itemData.durability = DQData.getJockeyEquipmentDurability(durabilityKey.ToString().ToLower(), id);

        //flag stat values
        for (int i = 0; i < 6; i++)
        {
            // itemStats holds six '-'-separated numbers; for "3-5-0-7-2-1", stat 3 (endurance)
            // gets 7.
            itemBox.itemData.stats_value[i] = int.Parse(stats[i].ToString().Split('-')[i]);
        }
    }
}
