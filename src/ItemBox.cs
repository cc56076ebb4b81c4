/*
 * Drives one item slot in an NGUI screen. It holds the slot's ItemData, tints the slot by a
 * durability value read from DQData, fills a shared description panel and repair panel when
 * clicked, and moves items between slots by drag and drop. A drag stores the source slot's
 * ItemData in static fields shared by every ItemBox. The box that then receives OnDrop copies,
 * swaps or clears data and writes the slot code through DQData. OnDrag must run before OnDrop or
 * OnClick can finish a move, because both read that static drag state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemBox : MonoBehaviour {
    /// <summary>
    /// In the "Items" scene, Start replaces these inspector values with objects found under
    /// "Description"; in other scenes they keep what the inspector set.
    /// </summary>
    public UILabel itemDesc;
    public UILabel itemName;
    /// <summary>
    /// itemDura, itemBoxSprite and durabilitySprite are assigned only in Start in the "Items"
    /// scene, so UpdateItemDescription depends on that scene.
    /// </summary>
    private UILabel itemDura;
    private UILabel itemPrice;
    
    public UISprite itemIcon;   
    private UISprite itemBoxSprite;
    private UISprite durabilitySprite;
    
    public RepairItem repairItem;
    
    /// <summary>
    /// Each box owns its own ItemData instance; Start fills its image, background and transform
    /// from this box's children.
    /// </summary>
    public ItemData itemData = new ItemData();   
    /// <summary>
    /// Fill bars for the six stats, in the same order as ItemData.stats_value: burst, closer,
    /// competitor, endurance, leader, starter.
    /// </summary>
    public UIFilledTween[] itemStatIcon = new UIFilledTween[6];
    
    /// <summary>
    /// Shared by every ItemBox. OnDrag points it at the source box's own itemData object rather
    /// than a copy, so EquipItem, UnequipItem and ReplaceItem write straight into the source box
    /// when they change it.
    /// </summary>
    private static ItemData draggedItem;
    /// <summary>
    /// True from the first OnDrag until a click or a drop ends the move. OnClick and OnDrop both
    /// read it, and OnDrop clears it on every call.
    /// </summary>
    private static bool hasItemToEquip = false;
    
    void Start()
    {
      // FindChild returns null when the child is missing, so each box needs children named "icon"
      // and "Background" or GetComponent throws here.
      itemData.image = transform.FindChild("icon").GetComponent<UISprite>();
      itemData.background = transform.FindChild("Background").GetComponent<UISprite>();
      
      itemData.color = new Color(1f, 1f, 1f);
      itemData.transform = transform;
      
      if (Application.loadedLevelName == "Items")
      {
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
      repairItem = GameObject.Find("BottomRight/Repair").GetComponent<RepairItem>();  
      }

      
      StartCoroutine(CheckDurability());              
    }
    
    // Check Durability
    public IEnumerator CheckDurability()
    {    
      // Resumes after at least 0.02 seconds, so UpdateColor runs in a later frame than the call
      // that started this coroutine.
      yield return new WaitForSeconds(.02f);
      UpdateColor();      
    }
    
    public void UpdateColor()
    {         
      // Empty slots keep their current tint; only a slot that holds an item is checked.
      if (itemData.itemType != ItemData.ItemType.None)
      {
        // Durability comes from DQData as text, keyed by the lower-case type name and the item id,
        // for example "saddle" and 12. int.Parse throws if that text is not a whole number.
        string values = DQData.getEquipmentDurability(itemData.itemType.ToString().ToLower(), itemData.id);
        int amount = int.Parse(values);
        // Below 50 uses the low-durability tint and 50 or more uses white, so "49" tints the slot
        // and "50" does not.
        if (amount < 50)
        {
         itemData.color = new Color(0.6705882353f, 0.2039215686f, 0.1882352941f);
         itemData.background.color = itemData.color;
        }
        
        else
        {
         itemData.color = new Color(1f, 1f, 1f);
         itemData.background.color = itemData.color;
        }
        
      }
    }
    
    // Update Item Description
    public void UpdateItemDescription()
    {              
      // Both callers in this class check for ItemType.None first; the DQData lookup itself runs
      // with whatever type is currently set.
      string values = DQData.getEquipmentDurability(itemData.itemType.ToString().ToLower(), itemData.id);

      itemIcon.enabled = true;    

      itemDesc.text = itemData.description;
      itemName.text = itemData.name;
      itemIcon.spriteName = itemData.image.spriteName;
      itemDura.text = values + "%";      
      
      int durabilityUpdate = int.Parse(values);
      // The repair panel is hidden only at exactly 100 and shown for every other value, for
      // example 99.
      if (durabilityUpdate == 100)
      {
				repairItem.GetComponent<UIPanel>().alpha = 0;				      
      }
      else
      {
				repairItem.GetComponent<UIPanel>().alpha = 1;     
      }
      
      
      
      // Same below-50 rule as UpdateColor, plus a separate label colour for the durability text in
      // each case.
      if (durabilityUpdate < 50)
      {
        itemDura.color = new Color(0.8235294118f, 0, 0);
        itemData.color = new Color(0.6705882353f, 0.2039215686f, 0.1882352941f);
        itemData.background.color = itemData.color;
      }
      else
      {
        itemDura.color = new Color(0.3647058824f, 0.6431372549f, 0);
        itemData.color = new Color(1f, 1f, 1f);
        itemData.background.color = itemData.color;
      }     
      
      // UPDATE UI
      for (int i = 0; i < 6; i++)
      {
        // Stat values become fill amounts by dividing by 15 with float division: a value of 6
        // fills 0.4 of the bar, and 15 fills it completely.
        itemStatIcon[i].Go(itemData.stats_value[i]/15f);
      }            
    
      itemBoxSprite.alpha = 1;
      durabilitySprite.alpha = 1;
      // Hands this box to the repair panel as its itemBox.
      repairItem.itemBox = this;
    }
    // END

    void OnClick()
    {      
      if (itemData.itemType != ItemData.ItemType.None)
      {
        
        if (Application.loadedLevelName == "Items")
        {
          UpdateItemDescription();
          int itemPrice = itemData.price;
          // Repair cost is the missing durability taken as a fraction of the price. Durability
          // "70" with price 500 gives 30 to add and 0.3 × 500 = 150. This reads
          // itemData.durability, not the DQData value that the description shows.
          repairItem.durability = int.Parse(itemData.durability);
          repairItem.durabilityToAdd = 100 - repairItem.durability;
          repairItem.repairCost = (float)(repairItem.durabilityToAdd * 0.01) * itemPrice;
        }
        
      }
        
        // A click while a drag is pending cancels the drag: the hidden image in the source box is
        // shown again and the cursor icon is cleared.
        if (hasItemToEquip)
        {
            draggedItem.image.enabled = true;
        
            hasItemToEquip = false;
            UICursor_Custom.Clear();
        }
    }
    
    void OnDrag(Vector2 delta)
    {      
      // NGUI sends OnDrag for every movement, so this block reruns throughout one drag and
      // refreshes the panel and cursor each time.
      if (itemData.itemType != ItemData.ItemType.None)
      {
        if (Application.loadedLevelName == "Items")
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
        
          // The source icon stays hidden until a click or ReplaceItem re-enables it. After a move
          // into an empty box it stays hidden, which matches the source's reset data.
          itemData.image.enabled = false;
          // Changes how NGUI decides whether this touch still counts as a click once it has moved.
          UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;       
          UpdateCursor();
        
        
          if (Application.loadedLevelName == "Items")
          {
            UpdateItemDescription();
          }
        
        
          // Resets the source tint to white during the drag; CheckDurability in OnDrop later
          // recolours the box that receives the drop.
          itemData.background.color = new Color(1f, 1f, 1f);
          int itemPrice = itemData.price;
          repairItem.durability = int.Parse(itemData.durability);
          repairItem.durabilityToAdd = 100 - repairItem.durability;
          repairItem.repairCost = (float)(repairItem.durabilityToAdd * 0.01) * itemPrice;
        }
        }      
    }

    void OnDrop(GameObject go)
    {
        // Runs on the box under the pointer. Without a pending drag it does nothing except clear
        // the flag.
        if (hasItemToEquip)
        {
          // replace item
          if (itemData.itemType != ItemData.ItemType.None)
            { 
              
                // When an equipped item is dropped, the slot written is the one the dragged item
                // came from, and only when the two items were swapped (the same type).
                if (draggedItem.itemStatus == ItemData.ItemStatus.Equipped)
                {
                   // replace           
                   ReplaceItem();
                   // Example: dropping equipped saddle 3 onto a box holding saddle 7 swaps them,
                   // leaving saddle 7 in the source box and writing "s7" to the source's slot.
                   if (itemData.itemType == draggedItem.itemType)
                     UpdateSlot(draggedItem.transform.name, draggedItem.id);    
                                   
                }
                else
                {
                  ReplaceItem();
                  // Saves this box's slot with whatever it now holds. When the types differ no
                  // swap happens, and this box's own item is written again.
                  UpdateSlot(itemData.transform.name, itemData.id);                                  
                }
                          
            }

          else            
          {                       
                // An empty box tagged "equipped" takes the item as Equipped and saves its own
                // slot; any other empty box takes it as Unequipped.
                if (tag == "equipped")
                {
                  // equip item without replacement
                  if (draggedItem.itemStatus == ItemData.ItemStatus.Equipped)
                  {
                     // replace
                     EquipItem();    
                     // The source equipment slot is set to "00" before this box's slot is saved,
                     // so the item ends up recorded only under the new slot.
                     ClearAndSaveSlot(draggedItem.transform.name);
                     SaveSlot();
                  
                  }
                  else
                  {
                  // equip                    
                    EquipItem();
                    SaveSlot();                 
                  }
                
                }
                
                else
                {
                   // if dragged item was equipped and dropped in inventory.
                   if (draggedItem.itemStatus == ItemData.ItemStatus.Equipped)
                   {
                        // itemStatus still belongs to this empty box at this point, because
                        // UnequipItem overwrites it only afterwards. Only a box with status None
                        // clears the source slot.
                        if (itemData.itemStatus == ItemData.ItemStatus.None)
                        {
                       ClearAndSaveSlot(draggedItem.transform.name);
                        }

                        UnequipItem();
                   }
                   else
                   {                    
                    // moved within the lists: it stays unequipped
                    UnequipItem();
                   }                
                }
          
          }     
          
          // Every completed drop clears the cursor icon and recolours this box after the short
          // delay, and the repair panel then targets this box.
          UICursor_Custom.Clear();       
          StartCoroutine(CheckDurability());          
          repairItem.itemBox = GetComponent<ItemBox>();
      }       
      
        hasItemToEquip = false;  
    }

    // Handle inventory situations
    private void EquipItem()
    {
        // Copies each shown field from the dragged item into this box and marks it Equipped.
        // Colour is not copied here; OnDrop's CheckDurability sets it afterwards.
        itemData.image.enabled = true;
        itemData.image.spriteName = draggedItem.image.spriteName;
        itemData.itemType = draggedItem.itemType;
        itemData.name = draggedItem.name;
        itemData.description = draggedItem.description;
        itemData.id = draggedItem.id;
        itemData.itemStatus = ItemData.ItemStatus.Equipped;
        itemData.durability = draggedItem.durability;
        itemData.price = draggedItem.price;
        
        for (int i = 0; i < 6; i++)
        {
          itemData.stats_value[i] = draggedItem.stats_value[i];
        }
        
        // Must come after the copies: draggedItem is the source box's own data, so resetting it
        // first would copy empty values. The source keeps its hidden image and old sprite name,
        // because ResetData does not touch image.
        draggedItem.ResetData();        
    }
    
    /// <summary>
    /// Same copy-then-reset as EquipItem but marks the item Unequipped. OnDrop reaches it for drops
    /// onto empty boxes not tagged "equipped".
    /// </summary>
    public void UnequipItem()
    {         
        itemData.image.enabled = true;    
        itemData.image.spriteName = draggedItem.image.spriteName;
        itemData.itemType = draggedItem.itemType;
        itemData.name = draggedItem.name;
        itemData.description = draggedItem.description;
        itemData.id = draggedItem.id;
        itemData.itemStatus = ItemData.ItemStatus.Unequipped;
        itemData.durability = draggedItem.durability;
        itemData.price = draggedItem.price;
        
        for (int i = 0; i < 6; i++)
        {
          itemData.stats_value[i] = draggedItem.stats_value[i];
        }
        
        draggedItem.ResetData();          
    }
    
    /// <summary>
    /// Swaps two items of the same type between this box and the dragged source, while each box
    /// keeps its own itemStatus. For different types nothing is exchanged; only the source icon is
    /// shown again, so the dragged item stays where it was.
    /// </summary>
    private void ReplaceItem()
    {
        // This box's values are saved first, because the copy from draggedItem overwrites them
        // before they are handed back to the source.
        string image = itemData.image.spriteName;
        string name = itemData.name;
        string description = itemData.description;
        ItemData.ItemType itemType = itemData.itemType;
        int itemId = itemData.id;
        int itemPrice = itemData.price;
        string itemDura = itemData.durability;
        Color itemBoxColor = itemData.background.color;
        ItemData.ItemStats[] itemStats = new ItemData.ItemStats[6];
        int[] statValues = new int[6];
        
        for (int i = 0; i < 6; i++)
        {
          statValues[i] = itemData.stats_value[i];
        }
        
        draggedItem.image.enabled = true;
        if (itemType == draggedItem.itemType)
        {
        itemData.image.spriteName = draggedItem.image.spriteName;
        itemData.itemType = draggedItem.itemType;
        itemData.name = draggedItem.name;
        itemData.description = draggedItem.description;
        itemData.id = draggedItem.id;
        itemData.durability = draggedItem.durability;
        itemData.price = draggedItem.price;
        itemData.color = draggedItem.color;
        itemData.background.color = draggedItem.background.color;
        
        for (int i = 0; i < 6; i++)
        {
          itemData.stats_value[i] = draggedItem.stats_value[i];
        }
        
        draggedItem.image.spriteName = image;
        draggedItem.itemType = itemType;
        draggedItem.name = name;
        draggedItem.description = description;
        draggedItem.id = itemId;
        draggedItem.durability = itemDura;
        draggedItem.price = itemPrice;
        draggedItem.background.color = itemBoxColor;
        
        for (int i = 0; i < 6; i++)
        {
          draggedItem.stats_value[i] = statValues[i];
        }
        }
    }
    // END
    
    // UPDATE CURSOR
    private void UpdateCursor()
    {
        // Uses the dragged item's sprite and atlas as the cursor icon; UICursor_Custom.Clear in
        // OnClick or OnDrop removes it.
        UICursor_Custom.Set(itemData.image.atlas, itemData.image.spriteName);
    }
    
    // MANAGE SAVING SLOT
    private void SaveSlot()
    {
      // A slot code is a one-letter type prefix followed by the id, written under this box's
      // GameObject name. Saddle with id 12 gives "s12"; an empty item with id 0 gives "00".
      string slotType = null;
      
      switch (itemData.itemType)
      {
        case ItemData.ItemType.HorseShoe:
          slotType = "h";
        break;      
        
        case ItemData.ItemType.Saddle:
          slotType = "s";
        break;  
        
        case ItemData.ItemType.Rein:
          slotType = "r";
        break;
        
        case ItemData.ItemType.Special:
          slotType = "x";
        break;
        
        case ItemData.ItemType.None:
          slotType = "0";
        break;
      
      }

        DQData.UpdateHorseEqupmentSlot(transform.name, slotType + string.Empty + itemData.id.ToString());      
    }
    
    public void ClearAndSaveSlot(string slotNumber)
    {
        // "00" is the same code SaveSlot produces for ItemType.None with id 0.
        DQData.UpdateHorseEqupmentSlot(slotNumber, "00");               
    }
        
    /// <summary>
    /// Takes the prefix from this box's item type but uses the given slot name and id, so OnDrop
    /// can write another box's slot. It is called only when the types already match or when the
    /// slot is this box's own.
    /// </summary>
    private void UpdateSlot(string slotNumber, int id)
    {
      string slotType = null;
      
      switch (itemData.itemType)
      {
        case ItemData.ItemType.HorseShoe:
          slotType = "h";
        break;      
        
        case ItemData.ItemType.Saddle:
          slotType = "s";
        break;  
        
        case ItemData.ItemType.Rein:
          slotType = "r";
        break;
        
        case ItemData.ItemType.Special:
          slotType = "x";
        break;
        
        case ItemData.ItemType.None:
          slotType = "0";
        break;
      
      }
      
      DQData.UpdateHorseEqupmentSlot(slotNumber, slotType + string.Empty + id.ToString());          
    }
}
