/*
 * Builds every shop grid at Awake and holds the shop's shared selection and purchase logic.
 * loadShopDetails reads each configured item type's XML, creates one cell per items element named
 * by its id, and hands each cell the data file and detail panel that ItemController needs. The
 * static fields carry the current selection between ItemController, ToggleShopItems,
 * ShopControllerButton and this class. selectedItem is keyed by id, itemparent, itemtype, category
 * and pricetype. ShowDialogBox passes "PurchaseItem" and "HideDialogBox" to the dialog helper by
 * name, and PurchaseItem spends currency and then marks ownership or updates a quantity.
 */
using System.Timers;
using System.Xml;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class ShopController : MonoBehaviour {

	public GameObject dialogBox;
	public GameObject ItemPrefab;
	public GameObject ItemMiscPrefab;
	public ShopItem[] shopItems;
	
	public static string ActiveItemClicked;
	public static string currentEquipmentType;
	public static string currentItemName;
	public static string currentItemCost;
	public static int currentItemPrice;
	public static Transform currentItemDetailHolder;
	public static List<Dictionary<string, Dictionary<string, string>>> purchasedItems;
	public static bool tabSwitched = false;
	/// <summary>
	/// A missing key reads as null, so the string casts on it compare unequal instead of throwing.
	/// </summary>
	public static Hashtable selectedItem = new Hashtable();
	
	private List<Dictionary<string, string>> levels;
	private Dictionary<string, string> obj;
	/// <summary>
	/// Id lists keyed by ItemType across all tabs; Add throws ArgumentException if two item types
	/// share a name.
	/// </summary>
	private Dictionary<string, List<Dictionary<string, string>>> theIDs = new Dictionary<string, List<Dictionary<string, string>>>();
	private Transform itemDetailHolder;
	private GameObject thePrefab;
	
	void Awake()
	{
		loadShopDetails();
	}
	
	void Update()
	{
	}
	
	void loadShopDetails()
	{
		if (shopItems.Length > 0) {
			foreach (ShopItem item in shopItems)
			{
				// One XmlDocument per tab; LoadXml replaces its content for each type.
				var xd = new XmlDocument();
				thePrefab = ItemPrefab;
				// The Misc tab uses its own cell prefab.
				if (item.shopTabName == "Misc") {
					thePrefab = ItemMiscPrefab;
				}

				if (item.shopItemType.Length > 0) {
					foreach (ShopItemType type in item.shopItemType)
					{
						
						xd.LoadXml(type.ShopDataAssets.text);
						
						XmlNodeList xmlItems = xd.GetElementsByTagName("items");
						// A new list per type, so each theIDs entry keeps its own records.
						levels = new List<Dictionary<string, string>>();
						
						foreach (XmlNode node in xmlItems)
						{
						   XmlNodeList itemChildren = node.ChildNodes;
						   
						   obj = new Dictionary<string, string>();
						   
						   foreach (XmlNode child in itemChildren)
						   {
								if (child.Name == "id") {
									obj.Add("id", child.InnerText);
								}
						   }
						   levels.Add(obj);
						}

						theIDs.Add(type.ItemType, levels);

						// One cell per items element. The cell's name becomes the record's id,
						// which ItemController parses and uses as that record's index.
						for (int i=0; i<=(xmlItems.Count - 1); i++)
						{
							GameObject newObj = (GameObject)Instantiate(thePrefab);
							string itemValue = string.Empty;
							theIDs[type.ItemType][i].TryGetValue("id", out itemValue);
							
							newObj.transform.name = itemValue;
							// Parenting comes before position and scale so that both are local to
							// the grid, and the grid is repositioned after each addition.
							newObj.transform.parent = type.UIGridItemObject;
							
							newObj.transform.localPosition = new Vector3(0f, 0f, -3.5f);
							newObj.transform.localScale = new Vector3(1f, 1f, 1f);
							
							newObj.transform.parent.GetComponent<UIGrid>().repositionNow = true;
							newObj.transform.parent.GetComponent<UIGrid>().Reposition();
							
							newObj.GetComponent<ItemController>().ShopDataAssets = type.ShopDataAssets;
							newObj.GetComponent<ItemController>().itemDetailHolder = item.ItemDetailHolder.transform;

							// Drag scrolling goes to the panel two levels above the cell.
							newObj.GetComponent<UIDragPanelContents>().draggablePanel = newObj.transform.parent.parent.GetComponent<UIDraggablePanel>();
						}
					}
				}
			}
		}
	}
	
	//Set active item in shop
	public static void setActiveItem(string ActiveItem)
	{
		ActiveItemClicked = ActiveItem;
	}

	public static void setActiveItemType(string ActiveItemType)
	{
		currentEquipmentType = ActiveItemType;
	}

	public static void setActiveItemName(string ActiveItemName)
	{
		currentItemName = ActiveItemName;
	}

	public static void setActiveItemCost(string ActiveItemCost)
	{
		currentItemCost = ActiveItemCost;
	}

	public static void setActiveItemPrice(int ActiveItemPrice)
	{
		currentItemPrice = ActiveItemPrice;
	}

	public static void setActiveDetailHolder(Transform ActiveItemDetailHolder)
	{
		currentItemDetailHolder = ActiveItemDetailHolder;
	}

	public static string getActiveItem()
	{
		return ActiveItemClicked;
	}

	public void ShowDialogBox(string title, string message)
	{
		GameObject mainObject = GameObject.Find("Main.anchor.center");
		DSGlobals.ShowDialogBox(mainObject, gameObject, "PurchaseItem", "HideDialogBox", "OK", "Cancel", title, message, DialogBox.Dialogs.YesNo);
	}
	
	private void ShowNotEnoughBox(string message)
	{
		GameObject mainObject = GameObject.Find("Main.anchor.center");
		DSGlobals.ShowDialogBox(dialogBox, gameObject, "HideDialogBox", "Ok", string.Empty, message);
	}
	
	private void HideDialogBox()
	{
		
	}
	
	/// <summary>
	/// Both currency branches run the same steps: check the balance, record the purchase by
	/// itemparent and itemtype, deduct currentItemPrice, then update the panel. A price equal to
	/// the balance passes, so 50 coins buy a 50 coin item and leave 0. A pricetype other than Coins
	/// or Diamonds does nothing.
	/// </summary>
	private void PurchaseItem()
	{
		if ((string)selectedItem["pricetype"] == "Coins") {
			if (CoinsController.GetCoins() >= currentItemPrice)
			{
				// The active item id is the record index set by ItemController; equipment
				// purchases store it as a number.
				int equipmentId = int.Parse(ActiveItemClicked);
				
				switch((string)selectedItem["itemparent"])
				{
					case "horse":
						DQData.PurchasedEqupment((string)selectedItem["itemtype"], equipmentId);
						break;
					case "jockey":
						DQData.PurchasedJockeyEqupment((string)selectedItem["itemtype"], equipmentId);
						break;
					// For misc purchases, energy shots add one to user data, special items are
					// stored like equipment, and anything else adds one unit of that food type.
					case "misc":
						if ((string)selectedItem["itemtype"] == "energyShots") {
							DQData.UpdateUsersData("energyShots", "1", "int");
						}
						else if ((string)selectedItem["itemtype"] == "special") {
							DQData.PurchasedEqupment((string)selectedItem["itemtype"], equipmentId);
						}
						else {
							DQData.UpdateHorseFood((string)selectedItem["itemtype"], 1);
						}
						break;
				}
				
				CoinsController.DeductCoins(currentItemPrice);
				
				// Equipment and special items become owned, while consumables only refresh their
				// count.
				if ((string)selectedItem["itemparent"] != "misc") {
					OwnedItem();
				}
				else {
					if ((string)selectedItem["itemtype"] == "special") {
						OwnedItem();
					}
					else {
						UpdateMiscQty();
					}
				}
			}
			else 
			{
				ShowNotEnoughBox("[F90101]Not enough Coins[-]");
			}
		}
		else if ((string)selectedItem["pricetype"] == "Diamonds") {
			if (DiamondsController.GetDiamonds() >= currentItemPrice) 
			{
				int equipmentId = int.Parse(ActiveItemClicked);
				
				switch((string)selectedItem["itemparent"])
				{
					case "horse":
						DQData.PurchasedEqupment((string)selectedItem["itemtype"], equipmentId);
						break;
					case "jockey":
						DQData.PurchasedJockeyEqupment((string)selectedItem["itemtype"], equipmentId);
						break;
					case "misc":
						if ((string)selectedItem["itemtype"] == "energyShots") {
							DQData.UpdateUsersData("energyShots", "1", "int");
						}
						else if ((string)selectedItem["itemtype"] == "special") {
							DQData.PurchasedEqupment((string)selectedItem["itemtype"], equipmentId);
						}
						else {
							DQData.UpdateHorseFood((string)selectedItem["itemtype"], 1);
						}
						break;
				}
				
				DiamondsController.DeductDiamonds(currentItemPrice);
				
				if ((string)selectedItem["itemparent"] != "misc") {
					OwnedItem();
				}
				else {
					if ((string)selectedItem["itemtype"] == "special") {
						OwnedItem();
					}
					else {
						UpdateMiscQty();
					}
				}
			}
			else 
			{
				ShowNotEnoughBox("[F90101]Not enough Diamonds[-]");
			}
		}
		else {

		}
	}

	/// <summary>
	/// Rewrites the quantity label of the last registered detail panel with the newly stored count.
	/// </summary>
	void UpdateMiscQty()
	{
		if ((string)selectedItem["itemtype"] == "energyShots") {
			Dictionary<string, string> getData = DQData.getUdata();
			string getValue = string.Empty;
			getData.TryGetValue("energyShots", out getValue);
			
			currentItemDetailHolder.FindChild("SelectedQtyLabel").GetComponent<UILabel>().text = getValue;
		}
		else {
			currentItemDetailHolder.FindChild("SelectedQtyLabel").GetComponent<UILabel>().text = DQData.GetHorseFoodCount((string)selectedItem["itemtype"]).ToString();
		}
	}

	/// <summary>
	/// Applies the same owned state that CheckIfAlreadyOwned sets, on the detail panel that
	/// ItemController last registered.
	/// </summary>
	void OwnedItem()
	{
		currentItemDetailHolder.FindChild("Owned").gameObject.SetActive(true);
		currentItemDetailHolder.FindChild("Owned").GetComponent<TweenScale>().Play(true);
		currentItemDetailHolder.FindChild("SelectedQtyLabel").GetComponent<UILabel>().text = "1 pc.";
		ShopControllerButton.DisableButton();
	}

	/// <summary>
	/// Returns to the scene named in SceneLoader.lastSceneName.
	/// </summary>
	void LoadLastLevel()
	{
		string lastLevel = SceneLoader.lastSceneName;
		Application.LoadLevel(lastLevel);
	}
}
