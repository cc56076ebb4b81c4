/*
 * Serializable record of one item shown in an ItemBox: its sprites, text, id, price, durability
 * text, type, equip status and six stat values. ResetData turns it back into an empty None item.
 */
using UnityEngine;

[System.Serializable]
public class ItemData
{   
    [HideInInspector]
    public UISprite image;
    [HideInInspector]
    public UISprite background;
    
    public string name;
    public string description;
    public string durability;
    
    public int id;
    public int price;
    [HideInInspector]
    public Color color;  
    public Transform transform;

    public enum ItemType
    {
        None = 0,
        HorseShoe = 1,
        Saddle = 2,
        Rein = 3,
        Special = 4
    }

    public enum ItemStatus
    {
        None = 0,
        Unequipped = 1,
        Equipped = 2
    }

    public enum ItemStats
    { 
        None = 0,
        Burst = 1, 
        Closer = 2,
        Competitor = 3,
        Endurance = 4,
        Leader = 5,
        Starter = 6
    }

    public ItemType itemType;
    public ItemStatus itemStatus;
    /// <summary>
    /// Index i holds the stat that ItemStats value i + 1 names, matching ItemBox's icon order.
    /// </summary>
    public int[] stats_value = new int[6];

    /// <summary>
    /// Leaves image, background, color and transform untouched, so the slot's sprites keep their
    /// last look.
    /// </summary>
    public void ResetData()
    {
        name = null;
        description = null;
        id = 0;
        price = 0;
        durability = null;
        itemType = ItemType.None;
        itemStatus = ItemStatus.None;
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
