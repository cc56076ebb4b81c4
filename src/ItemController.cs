/*
 * Fills one shop grid cell from an XML data file and, when the cell is selected, pushes that
 * item's fields into the detail panel and into ShopController's static selection state. Start runs
 * checkItemDetails first, which parses every items element into levels and labels the cell from
 * the record whose index is the object's name. It then runs showFirstItemDetails, which selects
 * the record at index 0. OnClick does the same for this cell, either after a click or from Update
 * once ToggleShopItems sets tabSwitched. Both end with CheckIfAlreadyOwned and then
 * ShowItemDetails, which sizes the icon, shows the quantity, heart or stat bars, and sets the buy
 * button.
 */
using System.Collections.Generic;
using System.Xml;

using UnityEngine;

public class ItemController : MonoBehaviour
{
	public TextAsset ShopDataAssets;
	public Transform itemDetailHolder;
	
	public UILabel NotificationLabel;
	
	public UILabel LblItemName;
	public UILabel LblItemCost;	
	public UILabel LblQTY;
	public UISprite CurrencyIcon;
	public UISprite SpriteItemIcon;
	public UISprite SpriteItemActive;
	public UISprite IconActiveBG;
	public UILabel LblItemCostActive;

	/// <summary>
	/// The ToggleShopItems component four levels up, found in Start; its ActiveItem is kept in step
	/// with ShopController's active item id.
	/// </summary>
	private ToggleShopItems parentWindow;
	/// <summary>
	/// Scale of the detail panel's SelectedIcon, captured in checkItemDetails before any
	/// ShowItemDetails call divides it; horseshoe items restore it.
	/// </summary>
	private Vector3 originalScale;
	/// <summary>
	/// One dictionary per items element of ShopDataAssets, in document order; a record's position
	/// is the index that this object's name, and the id "0", look up.
	/// </summary>
	private List<Dictionary<string, string>> levels = new List<Dictionary<string, string>>();
	private Dictionary<string, string> obj;
	
	void Start()
	{
		// If no ToggleShopItems sits at that level, parentWindow is null and showFirstItemDetails
		// throws when it sets ActiveItem. The order of the calls below also matters:
		// checkItemDetails must fill levels before showFirstItemDetails reads index 0.
		parentWindow = transform.parent.parent.parent.parent.GetComponent<ToggleShopItems>();
		
		checkItemDetails();

		showFirstItemDetails();
	}

	void Update()
	{
		// Each frame, the cell whose name equals the shared active item id shows its highlight
		// sprites and active cost label, and every other cell hides them.
		if (ShopController.getActiveItem() == transform.name) {
			SpriteItemActive.alpha = 1;
			IconActiveBG.alpha = 1;
			LblItemCostActive.alpha = 1;
			
			// ToggleShopItems.OnEnable sets tabSwitched when a tab opens. The matching cell clears
			// the flag before calling OnClick, so the detail panel is refreshed once for the new
			// tab rather than on every frame.
			if (ShopController.currentItemDetailHolder != null &&
			    ShopController.tabSwitched == true) {
				ShopController.tabSwitched = false;
				OnClick();
			}

		}
		else 
		{
			SpriteItemActive.alpha = 0;
			IconActiveBG.alpha = 0;
			LblItemCostActive.alpha = 0;
		}
	}
	
	
	void checkItemDetails()
	{
		// The name is the id ShopController gave this object, parsed as a number and used as a
		// list index, so id "3" must belong to the fourth items element. A non-numeric name throws
		// FormatException, and an id past the last record throws ArgumentOutOfRangeException.
		int ivalue = int.Parse(transform.name);
		var xd = new XmlDocument();
		// Each cell parses the whole file again, so levels holds every record and not just this
		// cell's.
		xd.LoadXml(ShopDataAssets.text);
		
		XmlNodeList xmlItems = xd.GetElementsByTagName("items");
		foreach (XmlNode item in xmlItems)
		{
			XmlNodeList itemChildren = item.ChildNodes;
			
			// A fresh dictionary per item. A child name repeated within one item makes Add throw
			// ArgumentException, and children with other names are ignored.
			obj = new Dictionary<string, string>();
			
			foreach (XmlNode child in itemChildren)
			{
				if (child.Name == "id") {
					obj.Add("id", child.InnerText);
				}
				
				if (child.Name == "name") {
					obj.Add("name", child.InnerText);
				}
				
				if (child.Name == "details") {
					obj.Add("details", child.InnerText);
				}
				
				if (child.Name == "itemStats") {
					obj.Add("itemStats", child.InnerText);
				}

				if (child.Name == "object") {
					// Object children are keyed by their name attribute, and values outside the
					// six cases are skipped. An object with no name attribute makes the indexer
					// return null, so this line throws NullReferenceException.
					switch(child.Attributes["name"].Value) {
						case "price":
							obj.Add("price", child.InnerText);
						break;
						case "pricedetails":
							obj.Add("pricedetails", child.InnerText);
						break;
						case "pricetype":
							obj.Add("pricetype", child.InnerText);
						break;
						case "itemtype":
							obj.Add("itemtype", child.InnerText);
						break;
						case "category":
							obj.Add("category", child.InnerText);
						break;
						case "icon":
							obj.Add("icon", child.InnerText);
						break;
					}
				}
			}
			
			levels.Add(obj);
		}


		string itemname = string.Empty;
		// TryGetValue sets the out value to null when the key is missing, so a record without
		// pricedetails or pricetype throws at the ToString calls below.
		levels[ivalue].TryGetValue("name", out itemname);
		LblItemName.text = itemname;

		string itemid = string.Empty;
		levels[ivalue].TryGetValue("id", out itemid);

		string itemcost = string.Empty;
		levels[ivalue].TryGetValue("pricedetails", out itemcost);
		LblItemCost.text = itemcost.ToString();
		LblItemCostActive.text = itemcost.ToString();
		
		string itempricetype = string.Empty;
		levels[ivalue].TryGetValue("pricetype", out itempricetype);
		CurrencyIcon.spriteName = itempricetype.ToString();

		string itemicon = string.Empty;
		levels[ivalue].TryGetValue("icon", out itemicon);
		SpriteItemIcon.spriteName = itemicon;

		originalScale = itemDetailHolder.FindChild("SelectedIcon").localScale;

		// Icon sizing reads the tab-level itemtype and itemparent in ShopController.selectedItem,
		// not this record's itemtype. Horseshoe icons keep their prefab scale. Others are made
		// pixel perfect and then divided by 2.5 by default, 3 for saddles, or 4 for misc records
		// in the feeds category, so a 100 by 100 icon becomes 40, 33.3 or 25 units.
		if ((string)ShopController.selectedItem["itemtype"] != "horseshoe") {
			SpriteItemIcon.MakePixelPerfect();
			float scale = 2.5f;
			if ((string)ShopController.selectedItem["itemtype"] == "saddle")
			{
				scale = 3f;
			}

			if ((string)ShopController.selectedItem["itemparent"] == "misc") {
				string category = string.Empty;
				levels[ivalue].TryGetValue("category", out category);
				if (category == "feeds") {
					scale = 4f;
				}
			}

			SpriteItemIcon.transform.localScale = new Vector3(SpriteItemIcon.transform.localScale.x / scale, SpriteItemIcon.transform.localScale.y / scale, SpriteItemIcon.transform.localScale.z);
		}

		
		// The highlight starts hidden; Update shows it on the active cell.
		SpriteItemActive.alpha = 0;
		IconActiveBG.alpha = 0;
		LblItemCostActive.alpha = 0;
	}

	/// <summary>
	/// Selects the first record of this cell's data file: ivalue is 0, so the id written is "0".
	/// Every cell runs this from Start, and each one writes record 0 of its own file into the
	/// shared state.
	/// </summary>
	void showFirstItemDetails()
	{
	    int ivalue = 0;

		string itemIdValue = ivalue == 0 ? "0" : "1";

		ShopController.setActiveItem(itemIdValue);
		parentWindow.ActiveItem = itemIdValue;

		string itemname = string.Empty;
		levels[ivalue].TryGetValue("name", out itemname);
		ShopController.setActiveItemName(itemname);

		string itemicon = string.Empty;
		levels[ivalue].TryGetValue("icon", out itemicon);

		string itemcost = string.Empty;
		levels[ivalue].TryGetValue("pricedetails", out itemcost);
		ShopController.setActiveItemCost(itemcost);
		
		string itemprice = string.Empty;
		levels[ivalue].TryGetValue("price", out itemprice);
		// int.Parse throws if the record has no price (null) or a non-numeric one. pricedetails is
		// the display text, while price is the number PurchaseItem compares against the balance.
		ShopController.setActiveItemPrice(int.Parse(itemprice));

		string itemdetails = string.Empty;
		levels[ivalue].TryGetValue("details", out itemdetails);

		string itempricetype = string.Empty;
		levels[ivalue].TryGetValue("pricetype", out itempricetype);
		ShopController.selectedItem["pricetype"] = itempricetype;
		
		string itemtype = string.Empty;
		string itemcategory = string.Empty;
		string itemstats = string.Empty;
		
		// For misc tabs, the record's own itemtype and category replace the tab-level values in
		// selectedItem, and stats are read only for special items. Other tabs read itemStats for
		// every record.
		if ((string)ShopController.selectedItem["itemparent"] == "misc") {
			levels[ivalue].TryGetValue("category", out itemcategory);
			levels[ivalue].TryGetValue("itemtype", out itemtype);
			
			ShopController.selectedItem["itemtype"] = itemtype;
			ShopController.selectedItem["category"] = itemcategory;
			
			if (itemtype == "special") {
				levels[ivalue].TryGetValue("itemStats", out itemstats);
			}
		}
		else {
			levels[ivalue].TryGetValue("itemStats", out itemstats);
		}

		// Ownership is checked first so that ShowItemDetails can override it for misc items, where
		// it rewrites the quantity label and may re-enable the buy button.
		CheckIfAlreadyOwned(itemIdValue);
		ShowItemDetails(itemIdValue, itemname, itemicon, itemcost, itemdetails, itempricetype, itemstats, itemtype, itemcategory);
	}
		
	/// <summary>
	/// Same steps as showFirstItemDetails, but for the record indexed by this object's name. It
	/// runs after a click on the cell and from Update after a tab switch.
	/// </summary>
	void OnClick()
	{
		int ivalue = int.Parse(transform.name);
		string itemid = transform.name;

		ShopController.setActiveItem(itemid);
		parentWindow.ActiveItem = itemid;

		string itemname = string.Empty;
		levels[ivalue].TryGetValue("name", out itemname);
		ShopController.setActiveItemName(itemname);
		
		string itemicon = string.Empty;
		levels[ivalue].TryGetValue("icon", out itemicon);

		string itemcost = string.Empty;
		levels[ivalue].TryGetValue("pricedetails", out itemcost);
		ShopController.setActiveItemCost(itemcost);
		
		string itemprice = string.Empty;
		levels[ivalue].TryGetValue("price", out itemprice);
		ShopController.setActiveItemPrice(int.Parse(itemprice));
		
		string itemdetails = string.Empty;
		levels[ivalue].TryGetValue("details", out itemdetails);

		string itempricetype = string.Empty;
		levels[ivalue].TryGetValue("pricetype", out itempricetype);
		ShopController.selectedItem["pricetype"] = itempricetype;
		
		string itemtype = string.Empty;
		string itemcategory = string.Empty;
		string itemstats = string.Empty;
		
		if ((string)ShopController.selectedItem["itemparent"] == "misc") {
			levels[ivalue].TryGetValue("category", out itemcategory);
			levels[ivalue].TryGetValue("itemtype", out itemtype);
			
			ShopController.selectedItem["itemtype"] = itemtype;
			ShopController.selectedItem["category"] = itemcategory;
			
			if (itemtype == "special") {
				levels[ivalue].TryGetValue("itemStats", out itemstats);
			}
		}
		else {
			levels[ivalue].TryGetValue("itemStats", out itemstats);
		}

		CheckIfAlreadyOwned(itemid);
		ShowItemDetails(itemid, itemname, itemicon, itemcost, itemdetails, itempricetype, itemstats, itemtype, itemcategory);
	}

	/// <summary>
	/// Registers itemDetailHolder with ShopController first, so that OwnedItem and UpdateMiscQty
	/// edit this same panel after a purchase.
	/// </summary>
	void ShowItemDetails(string itemId, string itemName, string itemIcon, string itemCost, string itemDetails, string priceType, string itemStats, string shopItemType, string shopItemCategory)
	{
		// stopEnableBuyButton keeps special items from re-enabling the button that
		// CheckIfAlreadyOwned may have disabled.
		bool stopEnableBuyButton = false;
		string uniqueString = "pc.";
		// Update the itemDetails UI
		
		// Pass itemDetailHolder to the Purchase Controller script
		ShopController.setActiveDetailHolder(itemDetailHolder);
		
		itemDetailHolder.FindChild("SelectedItemName").GetComponent<UILabel>().text = itemName.ToString();
		itemDetailHolder.FindChild("SelectedIcon").GetComponent<UISprite>().spriteName = itemIcon;
		itemDetailHolder.FindChild("ItemCost").GetComponent<UILabel>().text = itemCost.ToString();
		itemDetailHolder.FindChild("SelectedDetails").GetComponent<UILabel>().text = itemDetails.ToString();
		itemDetailHolder.FindChild("ImageCoins").GetComponent<UISprite>().spriteName = priceType;

		// The detail icon is made pixel perfect and then divided by 1.2, or 1.5 for saddles. For
		// misc items it is divided by 2 for hay, 2.5 for other feeds, and 1 for special items,
		// which wins over the feeds value. A 120 by 120 icon becomes 100, 80, 60, 48 or 120.
		// Horseshoes get originalScale back.
		if ((string)ShopController.selectedItem["itemtype"] != "horseshoe") {
			itemDetailHolder.FindChild("SelectedIcon").GetComponent<UISprite>().MakePixelPerfect();
			float scale = 1.2f;

			if ((string)ShopController.selectedItem["itemtype"] == "saddle")
			{
				scale = 1.5f;
			}

			if ((string)ShopController.selectedItem["itemparent"] == "misc") {
				if (shopItemCategory == "feeds") {
					if (shopItemType == "hay") {
						scale = 2f;
					}
					else {
						scale = 2.5f;
					}
				}

				if (shopItemType == "special") {
					scale = 1f;
				}
			}
						
			itemDetailHolder.FindChild("SelectedIcon").localScale = new Vector3(itemDetailHolder.FindChild("SelectedIcon").localScale.x / scale, itemDetailHolder.FindChild("SelectedIcon").localScale.y / scale, itemDetailHolder.FindChild("SelectedIcon").localScale.z);
		}
		else {
			itemDetailHolder.FindChild("SelectedIcon").localScale = originalScale;
		}


		// Misc items hide the stat bars and heart, then show a quantity. Other parents show stat
		// bars and leave the button as CheckIfAlreadyOwned set it.
		if ((string)ShopController.selectedItem["itemparent"] == "misc") {
			itemDetailHolder.FindChild("statIcons").gameObject.SetActive(false);
			ActivateHeart(false);

			if (shopItemType != string.Empty) {
				if (shopItemType == "energyShots") {
					Dictionary<string, string> getData = DQData.getUdata();
					string getValue = string.Empty;
					getData.TryGetValue("energyShots", out getValue);

					// Stored counts "0" and "1" get "pc."; any other stored text, including a
					// missing value, gets "pcs.", for example "5 pcs.".
					uniqueString = getValue == "1" || getValue == "0" ? "pc." : "pcs.";
					itemDetailHolder.FindChild("SelectedQtyLabel").GetComponent<UILabel>().text = getValue + " " + uniqueString;

				}
				else if (shopItemType == "special") {
					stopEnableBuyButton = true;
					ActivateStats(itemStats);
				}
				else {
					// Food counts of one or less get "pc."; the duration label is set to N/A for
					// these items.
					uniqueString = DQData.GetHorseFoodCount(shopItemType) <= 1 ? "pc." : "pcs.";
					itemDetailHolder.FindChild("SelectedQtyLabel").GetComponent<UILabel>().text = DQData.GetHorseFoodCount(shopItemType).ToString() + " " + uniqueString;
					itemDetailHolder.FindChild("SelectedDurLabel").GetComponent<UILabel>().text = "N/A";
					
					if (shopItemCategory == "feeds") {
						ActivateHeart(true, shopItemType);
					}
					else {
						ActivateHeart(false);
					}
				}
			}

			// An empty shopItemType skips the quantity block but still enables the button.
			if (!stopEnableBuyButton) {
				ShopControllerButton.EnableButton();
			}
		}
		else {
			ActivateStats(itemStats);
		}

	}

	/// <summary>
	/// Shows or hides TreatHeart. Only when an itemType is given does it move the slider and set
	/// the percent label, and an unknown type leaves both as they were.
	/// </summary>
	void ActivateHeart(bool trigger, string itemType = null)
	{
		Transform theHeart = itemDetailHolder.FindChild("TreatHeart");
		theHeart.gameObject.SetActive(trigger);

		if (itemType != null) {
			UISliderTween sliderTween = theHeart.GetComponent<UISliderTween>();
			UILabel heartLabel = theHeart.FindChild("Label").GetComponent<UILabel>();
			
			switch(itemType) {
				case "hay":
					sliderTween.Go(.1f);
					heartLabel.text = "10%";
					break;
				case "pellets":
					sliderTween.Go(.2f);
					heartLabel.text = "20%";
					break;
				case "miniPellets":
					sliderTween.Go(.4f);
					heartLabel.text = "40%";
					break;
				case "horseWafers":
					sliderTween.Go(.6f);
					heartLabel.text = "60%";
					break;
				case "texturedGrainMix":
					sliderTween.Go(.8f);
					heartLabel.text = "80%";
					break;
				case "texturedSweetFeeds":
					sliderTween.Go(1f);
					heartLabel.text = "100%";
					break;
			}
		}
	}

	/// <summary>
	/// theStats holds six numbers joined by '-', in the order burst, closer, competitor, endurance,
	/// leader, starter. Each is divided by 15 for its fill, so "15-3-…" gives 1.0 and 0.2. Fewer
	/// than six parts throws IndexOutOfRangeException, and null stats throw NullReferenceException
	/// at Split.
	/// </summary>
	void ActivateStats(string theStats)
	{
			itemDetailHolder.FindChild("statIcons").gameObject.SetActive(true);
			string[] itemStats = theStats.Split('-');

			Transform statIcons = itemDetailHolder.FindChild("statIcons");
			float maxStatValue = 15f;
			statIcons.FindChild("burst/fill").GetComponent<UISprite>().fillAmount = (float.Parse(itemStats[0]) / maxStatValue);
			statIcons.FindChild("closer/fill").GetComponent<UISprite>().fillAmount = (float.Parse(itemStats[1]) / maxStatValue);
			statIcons.FindChild("competitor/fill").GetComponent<UISprite>().fillAmount = (float.Parse(itemStats[2]) / maxStatValue);
			statIcons.FindChild("endurance/fill").GetComponent<UISprite>().fillAmount = float.Parse(itemStats[3]) / maxStatValue;
			statIcons.FindChild("leader/fill").GetComponent<UISprite>().fillAmount = float.Parse(itemStats[4]) / maxStatValue;
			statIcons.FindChild("starter/fill").GetComponent<UISprite>().fillAmount = float.Parse(itemStats[5]) / maxStatValue;
	}

	/// <summary>
	/// Picks the purchase list by itemparent. Misc items other than special keep the empty list, so
	/// they are never shown as owned.
	/// </summary>
	void CheckIfAlreadyOwned(string itemId)
	{
		bool hasBeenThere = false;
		List<Dictionary<string, string>> alreadyPurchased = new List<Dictionary<string, string>>();
		
		if ((string)ShopController.selectedItem["itemparent"] == "horse") {
			alreadyPurchased = DQData.getPurchasedData((string)ShopController.selectedItem["itemtype"]);
		}
		else if ((string)ShopController.selectedItem["itemparent"] == "jockey") {
			alreadyPurchased = DQData.getJockeyPurchasedData((string)ShopController.selectedItem["itemtype"]);
		}
		else if ((string)ShopController.selectedItem["itemparent"] == "misc" && (string)ShopController.selectedItem["itemtype"] == "special") {
			alreadyPurchased = DQData.getPurchasedData((string)ShopController.selectedItem["itemtype"]);
		}
		
		if (alreadyPurchased.Count > 0) {
			
			foreach (Dictionary<string, string> theValue in alreadyPurchased)
			{
				// Matches on the record's id string; a purchase record without an id key throws
				// KeyNotFoundException.
				if (itemId == theValue["id"])
				{
					hasBeenThere = true;
					break;
				}
			}
		}

		// Owned items show the Owned marker with its scale tween and disable buying. Otherwise the
		// tween is reset and the marker hidden before the next item is shown.
		if (hasBeenThere) {
			itemDetailHolder.FindChild("Owned").gameObject.SetActive(true);
			itemDetailHolder.FindChild("Owned").GetComponent<TweenScale>().Play(true);
			itemDetailHolder.FindChild("SelectedQtyLabel").GetComponent<UILabel>().text = "1 pc.";
			ShopControllerButton.DisableButton();
		}
		else {
			itemDetailHolder.FindChild("Owned").GetComponent<TweenScale>().Reset();
			itemDetailHolder.FindChild("Owned").gameObject.SetActive(false);
			itemDetailHolder.FindChild("SelectedQtyLabel").GetComponent<UILabel>().text = "0 pc.";
			ShopControllerButton.EnableButton();
		}
	}
}
