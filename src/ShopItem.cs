/*
 * Serializable data classes: a named shop tab holds several item types, each pairing a text asset
 * with a transform.
 */
using UnityEngine;

[System.Serializable]
public class ShopItem
{
    public string shopTabName;
    public ShopItemType[] shopItemType;
    public GameObject ItemDetailHolder;
}

[System.Serializable]
public class ShopItemType
{
    public string ItemType;
    public TextAsset ShopDataAssets;
    public Transform UIGridItemObject;
}
