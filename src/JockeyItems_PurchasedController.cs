/*
 * Fills one purchased-items list from the save data and item XML. The list is for helmets, boots
 * or whips, chosen by the name of the object three levels up. Start first collects the child
 * slots, then places each purchased item into the slot at the same position and loads its XML and
 * durability. Finally it hides every item that already sits in a saved equipment slot.
 * CheckEquipped walks itemBox, which CheckPurchasedItems sizes to the purchased count, so that
 * order matters. EnableItem and LoadXMLData are public so JockeyItemSpecificEquip can put an item
 * back into this list.
 */
using UnityEngine;
using System.Xml;

public class JockeyItems_PurchasedController : MonoBehaviour
{
    /// <summary>
    /// AssignItemSlots replaces this with all children in order, so any value set in the inspector
    /// is discarded.
    /// </summary>
    public Transform[] itemSlots;    
    public TextAsset XMLData;
    [HideInInspector]
    public JockeyItemBox[] itemBox;

    private System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> levels = new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>();

    void Start()
    {
        AssignItemSlots();
        CheckPurchasedItems();
        CheckEquipped();
    }

    private void AssignItemSlots()
    {
        itemSlots = new Transform[transform.childCount];

        for (int i = 0; i < itemSlots.Length; i++)
        {
            itemSlots[i] = transform.GetChild(i);
        }
    }

    private void CheckPurchasedItems()
    {
        string type = string.Empty;

        // The category comes from the names "01_Helmet", "02_Boots" and "03_Whip"; any other name
        // leaves type empty and XMLData unchanged.
        switch(transform.parent.parent.parent.name)
        {
            case "01_Helmet":
                type = "helmets";
                XMLData = this.GetComponent<ItemXML>().XMLData[0];
                break;

            case "02_Boots":
                type = "boots";
                XMLData = this.GetComponent<ItemXML>().XMLData[1];
                break;

            case "03_Whip":
                type = "whip";
                XMLData = this.GetComponent<ItemXML>().XMLData[2];
                break;
        }        
        
        //fetch purchased data based on item type
        System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> listData = DQData.getJockeyPurchasedData(type);

        itemBox = new JockeyItemBox[listData.Count];

        if (listData.Count > 0)
        {
            //assign purchased data to itemslots and itemboxes
            for (int i = 0; i < listData.Count; i++)
            {
                string[] id = new string[listData.Count];
                string[] durability = new string[listData.Count];
                listData[i].TryGetValue("id", out id[i]);
                listData[i].TryGetValue("durability", out durability[i]);

                // Purchased item i goes into child slot i, so there must be at least as many
                // children as purchased items; the saved id then selects the XML entry that fills
                // it.
                itemBox[i] = itemSlots[i].GetComponent<JockeyItemBox>();
                itemBox[i].itemData.image = itemSlots[i].FindChild("icon").GetComponent<UISprite>();

                //fetch xml data
                LoadXMLData(int.Parse(id[i]), i);
                EnableItem(i, true);
            }
        }
    }

    /// <summary>
    /// Decodes each saved slot's type letter and single-digit id, and resets and hides the matching
    /// purchased box, so an equipped item does not also show in the list.
    /// </summary>
    public void CheckEquipped()
    {
        System.Collections.Generic.Dictionary<string, string> saveDataDict = DQData.getAllJockeyEqupmentSaved();
        string type = string.Empty;

        switch (transform.parent.parent.parent.name)
        {
            case "01_Helmet":
                type = "helmets";
                XMLData = this.GetComponent<ItemXML>().XMLData[0];
                break;

            case "02_Boots":
                type = "boots";
                XMLData = this.GetComponent<ItemXML>().XMLData[1];
                break;

            case "03_Whip":
                type = "whip";
                XMLData = this.GetComponent<ItemXML>().XMLData[2];
                break;
        }

        //fetch purchased data based on item type
        System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> listData = DQData.getJockeyPurchasedData(type);

        string[] slotData = new string[saveDataDict.Count];

        for (int i = 0; i < saveDataDict.Count; i++)
        {
            // Keys are read as slot_0 up to one less than the number of saved entries, so a
            // missing key throws KeyNotFoundException.
            slotData[i] = saveDataDict["slot_" + i];
            string slot = slotData[i].ToString().Substring(0, 1);
            string itemId = slotData[i].ToString().Substring(1, 1);

            JockeyItemData.JockeyItemType jockeyType = JockeyItemData.JockeyItemType.None;

            switch (slot)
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

            for (int a = 0; a < listData.Count; a++)
            {
                // Matches both type and id; for "b2", a boots box holding id 2 is reset and its
                // icon hidden.
                if (itemBox[a].itemData.itemType == jockeyType && itemBox[a].itemData.id == int.Parse(itemId))
                {
                    itemBox[a].itemData.ResetData();
                    EnableItem(a, false);
                }
            }
        }        
    }

    /// <summary>
    /// Shows or hides only the icon sprite of the given slot; the box's data is untouched.
    /// </summary>
    public void EnableItem(int index, bool enabled)
    {
        itemSlots[index].FindChild("icon").gameObject.GetComponent<UISprite>().enabled = enabled;
    }

    // load itemdata from xml
    System.Collections.Generic.Dictionary<string, string> obj;
    /// <summary>
    /// Parses the XML and fills box index with the item at position id: name, description, icon,
    /// price, type from the category, Unequipped status, saved durability and stats.
    /// </summary>
    public void LoadXMLData(int id, int index)
    {
        // create var and load data from resource file
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(XMLData.text);

        // Every <items> element adds one dictionary to levels.
        XmlNodeList nodeList = xmlDoc.GetElementsByTagName("items");

        foreach (XmlNode node in nodeList)
        {
            XmlNodeList subNodeList = node.ChildNodes;
            obj = new System.Collections.Generic.Dictionary<string, string>();

            foreach (XmlNode subNode in subNodeList)
            {
                if (subNode.Name == "id")
                    obj.Add("id", subNode.InnerText);

                if (subNode.Name == "name")
                    obj.Add("name", subNode.InnerText);

                if (subNode.Name == "details")
                    obj.Add("details", subNode.InnerText);

                if (subNode.Name == "itemStats")
                    obj.Add("itemStats", subNode.InnerText);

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

        #region params
        string name = string.Empty;
        string desc = string.Empty;
        string ID = string.Empty;
        string image = string.Empty;
        string price = string.Empty;
        JockeyItemData.JockeyItemType type = JockeyItemData.JockeyItemType.None;
        string[] stats = new string[6];
        #endregion

        // The type comes from the list's category, not from the XML.
        switch (transform.parent.parent.parent.name)
        {
            case "01_Helmet":
                type = JockeyItemData.JockeyItemType.Helmet;
                break;

            case "02_Boots":
                type = JockeyItemData.JockeyItemType.Boots;
                break;

            case "03_Whip":
                type = JockeyItemData.JockeyItemType.Whip;
                break;
        }

        #region pass value to variables
        levels[id].TryGetValue("name", out name);
        levels[id].TryGetValue("details", out desc);
        // The id written to the box is the XML's own id text, while the entry was picked by
        // position id.
        levels[id].TryGetValue("id", out ID);
        levels[id].TryGetValue("icon", out image);
        levels[id].TryGetValue("price", out price);
        for (int i = 0; i < 6; i++)
        {
            levels[id].TryGetValue("itemStats", out stats[i]);
        }
        #endregion

        itemBox[index].itemData.name = name.ToString();
        itemBox[index].itemData.image.spriteName = image;
        itemBox[index].itemData.itemType = type;
        itemBox[index].itemData.description = desc.ToString();
        itemBox[index].itemData.itemStatus = JockeyItemData.JockeyItemStatus.Unequipped;
        itemBox[index].itemData.id = int.Parse(ID.ToString());
        itemBox[index].itemData.price = int.Parse(price.ToString());

        string durabilityKey = type.ToString().ToLower();

        if (durabilityKey == "helmet")
        { durabilityKey = "helmets"; }

        // Durability is keyed by "helmets" for helmets; "boots" and "whip" are used as they are.
        itemBox[index].itemData.durability = DQData.getJockeyEquipmentDurability(durabilityKey.ToString().ToLower(), int.Parse(ID.ToString()));

        //flag stat values
        for (int i = 0; i < 6; i++)
        {
            // Piece i of the '-'-separated itemStats text becomes stat i.
            itemBox[index].itemData.stats_value[i] = int.Parse(stats[i].ToString().Split('-')[i]);
        }
    }
}
