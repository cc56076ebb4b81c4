/*
 * Drives one equipment slot box on the jockey items screen. Clicking shows the item's details and
 * repair cost, dragging picks the item up onto the cursor, and dropping onto another box equips,
 * unequips or swaps it and writes the slot through DQData. The static hasItemToEquip flag and
 * draggedItem are shared by every box: OnDrag on the source sets them, and OnDrop or OnClick on
 * the target consumes them. Each box tints its background red below 50 durability, refreshed
 * through CheckDurability after enable and after a drop. JockeyItemData holds the per-item fields
 * those methods copy between boxes.
 */
using UnityEngine;
using System.Collections;

public class JockeyItemBox : MonoBehaviour
{
    public UILabel itemDesc;
    public UILabel itemName;
    public UISprite itemIcon;
    private UILabel itemDura;
    private UISprite itemBoxSprite;
    private UISprite durabilitySprite;
    /// <summary>
    /// Set by OnDrag and cleared by OnClick and at the end of OnDrop; while it is true, the next
    /// drop or click acts on draggedItem.
    /// </summary>
    private static bool hasItemToEquip = false;
    /// <summary>
    /// Points at the source box's own itemData object rather than a copy, so changes made through
    /// it, such as ResetData or the swap in ReplaceItem, land directly in the source box.
    /// </summary>
    private static JockeyItemData draggedItem;
    public RepairJockeyItem repairItem;

    /// <summary>
    /// Per-box item state; its icon and background sprites are looked up on this box's children in
    /// Start and OnEnable.
    /// </summary>
    public JockeyItemData itemData = new JockeyItemData();
    /// <summary>
    /// Fill bars for the six stats, indexed in the same order as stats_value: burst, closer,
    /// competitor, endurance, leader, starter.
    /// </summary>
    public UIFilledTween[] itemStatIcon = new UIFilledTween[6];

    // Use this for initialization
    void Start()
    {
        //assign sprites
        itemData.image = transform.FindChild("icon").GetComponent<UISprite>();
        itemData.background = transform.FindChild("Background").GetComponent<UISprite>();
        itemData.color = new Color(1f, 1f, 1f);
        itemData.transform = this.transform;

        // The description panel, stat bars and repair button are looked up only in the Items
        // scene; OnClick and OnDrag check the same scene name before calling
        // UpdateItemDescription, which uses them.
        if (Application.loadedLevelName == "Items")
        {
            //fetch components of itembox data
            itemDesc = GameObject.Find("Description/item_description").GetComponent<UILabel>();
            itemName = GameObject.Find("Description/item_name").GetComponent<UILabel>();
            itemIcon = GameObject.Find("Description/icon").GetComponent<UISprite>();
            itemDura = GameObject.Find("Description/durabilityLabel").GetComponent<UILabel>();

            itemStatIcon[0] = GameObject.Find("Description/statIcons/burst/fill").GetComponent<UIFilledTween>();
            itemStatIcon[1] = GameObject.Find("Description/statIcons/closer/fill").GetComponent<UIFilledTween>();
            itemStatIcon[2] = GameObject.Find("Description/statIcons/competitor/fill").GetComponent<UIFilledTween>();
            itemStatIcon[3] = GameObject.Find("Description/statIcons/endurance/fill").GetComponent<UIFilledTween>();
            itemStatIcon[4] = GameObject.Find("Description/statIcons/leader/fill").GetComponent<UIFilledTween>();
            itemStatIcon[5] = GameObject.Find("Description/statIcons/starter/fill").GetComponent<UIFilledTween>();

            itemBoxSprite = GameObject.Find("Description/01_image").GetComponent<UISprite>();
            durabilitySprite = GameObject.Find("Description/durabilityIcon").GetComponent<UISprite>();

            repairItem = GameObject.Find("BottomRight/Repair").GetComponent<RepairJockeyItem>();
        }

        // The color is not set here but one short wait later; see CheckDurability.
        StartCoroutine(CheckDurability());
    }

    /// <summary>
    /// Unity calls OnEnable before Start on the first activation, so the same lookups and color
    /// check run twice then; on later re-activations only this method runs.
    /// </summary>
    void OnEnable()
    {
        itemData.image = transform.FindChild("icon").GetComponent<UISprite>();
        itemData.background = transform.FindChild("Background").GetComponent<UISprite>();
        itemData.color = new Color(1f, 1f, 1f);
        itemData.transform = this.transform;

        if (Application.loadedLevelName == "Items")
        {
            //fetch components of itembox data
            itemDesc = GameObject.Find("Description/item_description").GetComponent<UILabel>();
            itemName = GameObject.Find("Description/item_name").GetComponent<UILabel>();
            itemIcon = GameObject.Find("Description/icon").GetComponent<UISprite>();
            itemDura = GameObject.Find("Description/durabilityLabel").GetComponent<UILabel>();

            itemStatIcon[0] = GameObject.Find("Description/statIcons/burst/fill").GetComponent<UIFilledTween>();
            itemStatIcon[1] = GameObject.Find("Description/statIcons/closer/fill").GetComponent<UIFilledTween>();
            itemStatIcon[2] = GameObject.Find("Description/statIcons/competitor/fill").GetComponent<UIFilledTween>();
            itemStatIcon[3] = GameObject.Find("Description/statIcons/endurance/fill").GetComponent<UIFilledTween>();
            itemStatIcon[4] = GameObject.Find("Description/statIcons/leader/fill").GetComponent<UIFilledTween>();
            itemStatIcon[5] = GameObject.Find("Description/statIcons/starter/fill").GetComponent<UIFilledTween>();

            itemBoxSprite = GameObject.Find("Description/01_image").GetComponent<UISprite>();
            durabilitySprite = GameObject.Find("Description/durabilityIcon").GetComponent<UISprite>();

            repairItem = GameObject.Find("BottomRight/Repair").GetComponent<RepairJockeyItem>();
        }

        StartCoroutine(CheckDurability());
    }

    /// <summary>
    /// WaitForSeconds resumes in a later frame, so UpdateColor reads itemData after the Start calls
    /// of the frame it was started in, including those that fill itemType and id.
    /// </summary>
    public IEnumerator CheckDurability()
    {
        yield return new WaitForSeconds(0.02f);

        UpdateColor();
    }

    /// <summary>
    /// Reads the saved durability for this item's type and id and tints the background red below 50
    /// and white otherwise, so 49 gives red and 50 white; empty boxes (type None) are left
    /// untouched.
    /// </summary>
    public void UpdateColor()
    {
        if (itemData.itemType != JockeyItemData.JockeyItemType.None)
        {
            // Durability is stored under "helmets", "boots" and "whip", so only the helmet name
            // needs the extra s.
            string itemType = itemData.itemType.ToString().ToLower();

            if (itemType == "helmet")
            { itemType = "helmets"; }

            // The durability comes back as text and is parsed with int.Parse, so a non-numeric
            // value throws here.
            string saveDura = DQData.getJockeyEquipmentDurability(itemType, itemData.id);

            //for changing the color of itembox thru durability
            if (int.Parse(saveDura) < 50)
            {
                //red
                itemData.color = new Color(171f / 255f, 52f / 255f, 48f / 255f); //171, 52, 48
                itemData.background.color = itemData.color;
            }
            else
            {
                itemData.color = new Color(1f, 1f, 1f);
                itemData.background.color = itemData.color;
            }
        }
    }

    /// <summary>
    /// Fills the shared description panel from this box, then binds the repair button to this box.
    /// </summary>
    public void UpdateItemDescription()
    {
        string itemType = itemData.itemType.ToString().ToLower();

        if (itemType == "helmet")
        { itemType = "helmets"; }

        // At exactly 100 durability the repair panel is hidden through zero alpha; any lower value
        // shows it.
        string saveDura = DQData.getJockeyEquipmentDurability(itemType, itemData.id);

        //for disaling the repair panel on full durability
        if (int.Parse(saveDura) == 100)
        { repairItem.GetComponent<UIPanel>().alpha = 0f; }
        else
        { repairItem.GetComponent<UIPanel>().alpha = 1f; }

        itemIcon.enabled = true;
        itemDesc.text = itemData.description;
        itemName.text = itemData.name;
        itemIcon.spriteName = itemData.image.spriteName;
        itemDura.text = saveDura + "%";

        //for changing the color of itembox thru durability
        if (int.Parse(saveDura) < 50)
        {
            //red
            itemDura.color = new Color(210f / 255f, 0f, 0f); // 210, 0, 0
            itemData.color = new Color(171f / 255f, 52f / 255f, 48f / 255f); //171, 52, 48
            itemData.background.color = itemData.color;
        }
        else
        {
            // Durability of 50 and above gives green text and a white background; below 50 both
            // turn red.
            itemDura.color = new Color(93f / 255f, 164f / 255f, 0f);
            itemData.color = new Color(1f, 1f, 1f);
            itemData.background.color = itemData.color;
        }

        //fil out stats
        for (int i = 0; i < 6; i++)
        {
            // Each bar fills to its stat over 15 as a float, so a stat of 6 fills 0.4 and 15 fills
            // the bar completely.
            itemStatIcon[i].Go(itemData.stats_value[i] / 15f);
        }

        itemBoxSprite.alpha = 1f;
        durabilitySprite.alpha = 1f;

        // Makes the repair button act on whichever box was shown last.
        repairItem.itemBox = this;
    }

    /// <summary>
    /// In the Items scene, a click on a filled box shows its details and primes the repair values;
    /// any click also ends a pending drag.
    /// </summary>
    void OnClick()
    {
        if (itemData.itemType != JockeyItemData.JockeyItemType.None && Application.loadedLevelName == "Items")
        {
            UpdateItemDescription();

            //repair
            int itemPrice = itemData.price;
            repairItem.durability = int.Parse(itemData.durability);
            repairItem.durabilityToAdd = 100 - repairItem.durability;
            // Repair cost is the missing durability as a fraction of the price: durability 70 and
            // price 200 give 30 to add and 0.3 × 200 = 60.
            repairItem.repairCost = (float)(repairItem.durabilityToAdd * 0.01) * itemPrice;
        }

        if (hasItemToEquip == true)
        {
            // Restores the dragged item's icon, which OnDrag hid, and removes the cursor sprite,
            // cancelling the drag.
            draggedItem.image.enabled = true;
            hasItemToEquip = false;

            UICursor_Custom.Clear();
        }
    }

    /// <summary>
    /// Picks up a filled box in the Items scene. It records the box as draggedItem, hides its icon,
    /// shows it on the cursor, and fills the details and repair values as a click would. NGUI sends
    /// OnDrag on each movement, so these steps repeat while the drag lasts.
    /// </summary>
    void OnDrag(Vector2 delta)
    {
        if (itemData.itemType != JockeyItemData.JockeyItemType.None && Application.loadedLevelName == "Items")
        {
            hasItemToEquip = true;
            draggedItem = itemData;

            draggedItem.image = itemData.image;
            draggedItem.itemType = itemData.itemType;
            draggedItem.name = itemData.name;
            draggedItem.description = itemData.description;
            draggedItem.id = itemData.id;
            draggedItem.transform = itemData.transform;
            draggedItem.durability = itemData.durability;
            draggedItem.price = itemData.price;

            for (int i = 0; i < 6; i++)
            {
                draggedItem.stats_value[i] = itemData.stats_value[i];
            }

            // With its icon hidden, the source box looks empty, while its data remains until a
            // drop resets or swaps it.
            itemData.image.enabled = false;
            UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;

            UpdateCursor();

            if (Application.loadedLevelName == "Items")
            {
                UpdateItemDescription();
            }

            // The background is set white while the item is carried, whatever its durability.
            itemData.background.color = new Color(1f, 1f, 1f);

            //repair
            int itemPrice = itemData.price;
            repairItem.durability = int.Parse(itemData.durability);
            repairItem.durabilityToAdd = 100 - repairItem.durability;
            repairItem.repairCost = (float)(repairItem.durabilityToAdd * 0.01) * itemPrice;
        }
    }

    /// <summary>
    /// Runs on the box under the pointer at release. It acts only while a drag is pending, and it
    /// always clears the pending flag at the end.
    /// </summary>
    void OnDrop(GameObject go)
    {
        if (hasItemToEquip == true)
        {
            // The target already holds an item, so the dragged one is swapped in or replaces it.
            if (itemData.itemType != JockeyItemData.JockeyItemType.None)
            {
                // The item with the dragged item's id is saved to the dragged item's own slot
                // name, when the two items were swapped (the same type).
                if (draggedItem.itemStatus == JockeyItemData.JockeyItemStatus.Equipped)
                {
                    // The two items are swapped only when their types match; after the swap
                    // draggedItem holds the target's previous item, which is saved under the
                    // source slot's name.
                    ReplaceItem();

                    if (itemData.itemType == draggedItem.itemType)
                        UpdateSlot(draggedItem.transform.name, draggedItem.id);
                }
                else
                {
                    // A dragged item from a list replaces a target of the same type, and the
                    // target's resulting contents are saved under the target's own name.
                    ReplaceItem();
                    UpdateSlot(itemData.transform.name, itemData.id);
                }
            }
            else
            {
                // An empty target tagged "equipped" is an equipment slot, so the item is equipped
                // and the slot is saved; otherwise the item lands in a list box as unequipped.
                if (this.gameObject.tag == "equipped")
                {
                    if (draggedItem.itemStatus == JockeyItemData.JockeyItemStatus.Equipped)
                    {
                        EquipItem();
                        // EquipItem resets the source's item fields but not its transform, so the
                        // source slot name is still readable here and is saved as empty "00".
                        ClearAndSaveSlot(draggedItem.transform.name);
                        SaveSlot();
                    }
                    else
                    {
                        EquipItem();
                        SaveSlot();
                    }
                }
                else
                {
                    if (draggedItem.itemStatus == JockeyItemData.JockeyItemStatus.Equipped)
                    {
                        if (itemData.itemStatus == JockeyItemData.JockeyItemStatus.None)
                        {
                            // Taking an item out of an equipment slot clears that slot's save only
                            // when this list box had no status yet.
                            ClearAndSaveSlot(draggedItem.transform.name);
                        }
                        
                        UnequipItem();
                    }
                    else
                    {
                        // Moved within the lists: it stays unequipped.
                        UnequipItem();
                    }
                }
            }

            // Ends the drag visuals and refreshes this box's tint one wait later.
            UICursor_Custom.Clear();

            StartCoroutine(CheckDurability());
            repairItem.itemBox = GetComponent<JockeyItemBox>();
        }

        hasItemToEquip = false;
    }

    /// <summary>
    /// Copies every item field from draggedItem into this box, marks it Equipped and then resets
    /// draggedItem. Because draggedItem is the source box's itemData, the reset empties the source
    /// box.
    /// </summary>
    private void EquipItem()
    {
        itemData.image.enabled = true;
        itemData.image.spriteName = draggedItem.image.spriteName;
        itemData.itemType = draggedItem.itemType;
        itemData.name = draggedItem.name;
        itemData.description = draggedItem.description;
        itemData.id = draggedItem.id;
        itemData.price = draggedItem.price;
        itemData.durability = draggedItem.durability;
        itemData.itemStatus = JockeyItemData.JockeyItemStatus.Equipped;

        for (int i = 0; i < 6; i++)
        {
            itemData.stats_value[i] = draggedItem.stats_value[i];
        }

        draggedItem.ResetData();
    }

    /// <summary>
    /// Does the same copy as EquipItem but marks the item Unequipped, for drops into list boxes.
    /// </summary>
    public void UnequipItem()
    {
        itemData.image.enabled = true;
        itemData.image.spriteName = draggedItem.image.spriteName;
        itemData.itemType = draggedItem.itemType;
        itemData.name = draggedItem.name;
        itemData.description = draggedItem.description;
        itemData.id = draggedItem.id;
        itemData.price = draggedItem.price;
        itemData.durability = draggedItem.durability;
        itemData.itemStatus = JockeyItemData.JockeyItemStatus.Unequipped;

        for (int i = 0; i < 6; i++)
        {
            itemData.stats_value[i] = draggedItem.stats_value[i];
        }

        draggedItem.ResetData();
    }

    /// <summary>
    /// Swaps the contents of this box and the dragged one, background color included, when their
    /// types match; with different types, only the dragged icon is shown again and nothing moves.
    /// </summary>
    private void ReplaceItem()
    {
        // temp storage variables
        string tempSprite = itemData.image.spriteName;
        string tempName = itemData.name;
        string tempDesc = itemData.description;
        JockeyItemData.JockeyItemType tempType = itemData.itemType;
        int tempId = itemData.id;
        int tempPrice = itemData.price;
        string tempDurability = itemData.durability;
        Color tempColor = itemData.background.color;
        int[] tempStatValues = new int[6];

        for (int i = 0; i < 6; i++)
        {
            tempStatValues[i] = itemData.stats_value[i];
        }

        // The dragged icon was hidden in OnDrag; it is shown again whether or not the swap
        // happens.
        draggedItem.image.enabled = true;

        if (tempType == draggedItem.itemType)
        {
            //replace current
            itemData.image.spriteName = draggedItem.image.spriteName;
            itemData.itemType = draggedItem.itemType;
            itemData.name = draggedItem.name;
            itemData.description = draggedItem.description;
            itemData.id = draggedItem.id;
            itemData.price = draggedItem.price;
            itemData.durability = draggedItem.durability;
            itemData.background.color = draggedItem.background.color;

            for (int i = 0; i < 6; i++)
            {
                itemData.stats_value[i] = draggedItem.stats_value[i];
            }

            //replace dragged
            draggedItem.image.spriteName = tempSprite;
            draggedItem.itemType = tempType;
            draggedItem.stats_value = tempStatValues;
            draggedItem.name = tempName;
            draggedItem.description = tempDesc;
            draggedItem.id = tempId;
            draggedItem.price = tempPrice;
            draggedItem.durability = tempDurability;
            draggedItem.background.color = tempColor;
        }
    }

    /// <summary>
    /// Shows the item's sprite from its own atlas as the cursor while the item is carried.
    /// </summary>
    private void UpdateCursor()
    {
        UICursor_Custom.Set(itemData.image.atlas, itemData.image.spriteName);
    }

    /// <summary>
    /// Saves this box under its transform name as the type letter followed by the id, so a helmet
    /// with id 3 becomes "h3", and None gives "0" plus the id; JockeyItem_LoadXML.LoadSlot reads
    /// this back.
    /// </summary>
    private void SaveSlot()
    {
        string slot = null;

        switch (itemData.itemType)
        {
            case JockeyItemData.JockeyItemType.Helmet:
                slot = "h";
                break;

            case JockeyItemData.JockeyItemType.Boots:
                slot = "b";
                break;

            case JockeyItemData.JockeyItemType.Whip:
                slot = "w";
                break;

            case JockeyItemData.JockeyItemType.None:
                slot = "0";
                break;
        }

        DQData.UpdateJockeyEqupmentSlot(this.transform.name, slot + string.Empty + itemData.id.ToString());
    }

    /// <summary>
    /// "00" marks a slot as empty; JockeyItem_LoadXML.LoadSlot assigns nothing for such a slot.
    /// </summary>
    public void ClearAndSaveSlot(string slotNumber)
    {
        DQData.UpdateJockeyEqupmentSlot(slotNumber, "00");
    }

    /// <summary>
    /// Works like SaveSlot but writes the given slot name and id; the type letter still comes from
    /// this box's itemType.
    /// </summary>
    private void UpdateSlot(string slotNumber, int id)
    {
        string slot = null;

        switch (itemData.itemType)
        {
            case JockeyItemData.JockeyItemType.Helmet:
                slot = "h";
                break;

            case JockeyItemData.JockeyItemType.Boots:
                slot = "b";
                break;

            case JockeyItemData.JockeyItemType.Whip:
                slot = "w";
                break;

            case JockeyItemData.JockeyItemType.None:
                slot = "0";
                break;
        }

        DQData.UpdateJockeyEqupmentSlot(slotNumber, slot + string.Empty + id.ToString());
    }
}

/// <summary>
/// Item record copied between boxes; ResetData clears the item fields but keeps the sprite, color
/// and transform references, so the box can take a new item.
/// </summary>
[System.Serializable]
public class JockeyItemData
{
    [HideInInspector]
    public UISprite image;
    [HideInInspector]
    public UISprite background;
    [HideInInspector]
    public Color color;
    public Transform transform;
    public string name;
    public string description;
    /// <summary>
    /// Kept as the text read from the save data and parsed with int.Parse where a number is needed.
    /// </summary>
    public string durability;
    public int id;
    public int price;

    public JockeyItemType itemType;
    public JockeyItemStatus itemStatus;

    public enum JockeyItemStats
    {
        None,
        Burst,
        Closer,
        Competitor,
        Endurance,
        Leader,
        Starter
    }

    /// <summary>
    /// Holds one value per stat, in the order of JockeyItemBox.itemStatIcon, filled by splitting
    /// the XML itemStats text on '-'.
    /// </summary>
    public int[] stats_value = new int[6];

    public enum JockeyItemStatus
    {
        None,
        Unequipped,
        Equipped
    }

    public enum JockeyItemType
    {
        None,
        Helmet,
        Boots,
        Whip
    }

    public void ResetData()
    {
        name = null;
        description = null;
        durability = null;
        id = 0;
        price = 0;
        itemType = JockeyItemType.None;
        itemStatus = JockeyItemStatus.None;
        ResetStats();
    }

    private void ResetStats()
    {
        for (int i = 0; i < 6; i++)
        {
            stats_value[i] = 0;
        }
    }
}
