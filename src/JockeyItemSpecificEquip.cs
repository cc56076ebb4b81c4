/*
 * Keeps one item per type among the equipment slots under this object. After an item of
 * lastItemType lands in slot lastItemSlot, any other slot holding that type is emptied and saved
 * as "00". That item's icon is shown again in the matching purchased list before the emptied
 * slot's data is reset. Start collects the slot boxes from this object's children in order.
 */
using UnityEngine;
using System.Collections;

public class JockeyItemSpecificEquip : MonoBehaviour
{
    private JockeyItemBox[] itemBox;

    public JockeyItems_PurchasedController[] itemsPurchased;
    public int lastItemSlot;
    public JockeyItemData.JockeyItemType lastItemType;

    void Start()
    {
        itemBox = new JockeyItemBox[this.transform.childCount];

        for (int i = 0; i < itemBox.Length; i++)
        {
            itemBox[i] = this.transform.GetChild(i).GetComponent<JockeyItemBox>();
        }
    }
    
    public void CheckDuplicates()
    {
        int index = 0;
        int id = 0;
        int slotIndex = 0;
        string itemTypeName = null;
        ArrayList itemIndex = new ArrayList();

        for (int i = 0; i < itemBox.Length; i++)
        {
            if (i != lastItemSlot)
            {
                if (itemBox[i].itemData.itemType == lastItemType)
                {
                    id = itemBox[i].itemData.id;
                    slotIndex = i;

                    // Saves under the child index as the slot key, hides the icon and clears the
                    // tint, but keeps the data so the item can still be found below.
                    itemBox[i].ClearAndSaveSlot(i.ToString());
                    itemBox[i].itemData.image.enabled = false;
                    itemBox[i].itemData.background.color = new Color(1f, 1f, 1f);

                    switch (lastItemType)
                    {
                        case JockeyItemData.JockeyItemType.Helmet:
                            index = 0;
                            itemTypeName = "helmets";
                            break;

                        case JockeyItemData.JockeyItemType.Boots:
                            index = 1;
                            itemTypeName = "boots";
                            break;

                        case JockeyItemData.JockeyItemType.Whip:
                            index = 2;
                            itemTypeName = "whip";
                            break;
                    }

                    // Builds an entry like "0-helmets": the index into itemsPurchased and the type
                    // key for DQData.
                    itemIndex.Add(index + "-" + itemTypeName);
                }
            }
        }

        if (itemIndex.Count > 0)
        {
            string[] split = null;
            split = itemIndex[0].ToString().Split('-');

            System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> listData = DQData.getJockeyPurchasedData(split[1]);

            for (int s = 0; s < listData.Count; s++)
            {
                string itemID = null;
                listData[s].TryGetValue("id", out itemID);

                // Finds the purchased entry with the removed item's id; its position s is the list
                // box that shows the item again.
                if (id == int.Parse(itemID))
                {
                    itemsPurchased[int.Parse(split[0])].EnableItem(s, true);
                    // Reads the slot's id before ResetData clears it below.
                    itemsPurchased[int.Parse(split[0])].LoadXMLData(itemBox[slotIndex].itemData.id, s);
                    itemsPurchased[int.Parse(split[0])].itemBox[s].UpdateColor();
                }
            }

            itemBox[slotIndex].itemData.ResetData();
        }

        itemIndex.Clear();
    }
}
