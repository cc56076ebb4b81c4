/*
 * Tests for the shop screen, built in the constructor from a cell prefab, a detail panel, a buy
 * button and two windows, with tabs filled from the shop data assets. The horse window shows its
 * saddle tab; the misc window and the horseshoe tab start hidden. Tap and Buy send the messages a
 * player's taps would, and Detail reads the panel's labels back. Each test starts from fresh user
 * data with 2000 coins and 5 diamonds.
 */
using UnityEngine;
using Xunit;

/// The shop screen, built as its scene is: tab windows with grids, the detail panel and the
/// buy button; the cells come from the shop lists.
public class ShopTests : GameTest
{
	/// <summary>
	/// Each stat gets a fill sprite in the panel, at "statIcons/&lt;stat&gt;/fill".
	/// </summary>
	static readonly string[] stats = { "burst", "closer", "competitor", "endurance", "leader", "starter" };
	GameObject horseWindow, miscWindow;
	Transform detail;

	public ShopTests()
	{
		DQData.createUserXML();
		Load("Shop");
		BootScene.RegisterDialogs();
		MakeCounters();

		// The cell prefab that both item prefab fields use; each list item is made from it, with
		// its labels and icons.
		GameObject prefab = Host.Prefab("ShopItem");
		ItemController cell = prefab.AddComponent<ItemController>();
		prefab.AddComponent<UIDragPanelContents>();
		cell.LblItemName = Child<UILabel>(cell, "Name");
		cell.LblItemCost = Child<UILabel>(cell, "Cost");
		cell.CurrencyIcon = Child<UISprite>(cell, "Currency");
		cell.SpriteItemIcon = Child<UISprite>(cell, "Icon");
		cell.SpriteItemActive = Child<UISprite>(cell, "Active");
		cell.IconActiveBG = Child<UISprite>(cell, "ActiveBG");
		cell.LblItemCostActive = Child<UILabel>(cell, "CostActive");

		GameObject root = new GameObject("UI Root");
		// Kept inactive while everything is attached, so the shop controller starts with all
		// references set.
		root.SetActive(false);
		ShopController shop = Make<ShopController>("Shop", root);
		detail = Child<Transform>(root.transform, "ItemDetails");
		foreach (string label in new[] { "SelectedItemName", "ItemCost", "SelectedDetails", "SelectedQtyLabel", "SelectedDurLabel", "TreatHeart/Label" })
			Child<UILabel>(detail, label);
		Child<UISprite>(detail, "SelectedIcon");
		Child<UISprite>(detail, "ImageCoins");
		Child<TweenScale>(detail, "Owned");
		Child<UISlider>(detail, "TreatHeart");
		Child<UISliderTween>(detail, "TreatHeart");
		foreach (string stat in stats)
			Child<UISprite>(detail, "statIcons/" + stat + "/fill");

		ShopControllerButton buy = Make<ShopControllerButton>("PurchasedButton", root);
		buy.shopController = shop;
		buy.thisTransform = buy.transform;
		buy.gameObject.AddComponent<BoxCollider>();
		Child<UISprite>(buy, "Background");
		Child<UISprite>(buy, "ShopIcon");

		horseWindow = Window(root, "horse").gameObject;
		miscWindow = Window(root, "misc").gameObject;
		// Only the horse window is active at first; tests switch windows and run a short while so
		// the misc list is built.
		miscWindow.SetActive(false);
		shop.shopItems = new[] {
			new ShopItem { shopTabName = "Horse", ItemDetailHolder = detail.gameObject, shopItemType = new[] {
				Tab(horseWindow, "saddle", "ShopSaddleData"), Tab(horseWindow, "horseshoe", "ShopHorseshoeData") } },
			new ShopItem { shopTabName = "Misc", ItemDetailHolder = detail.gameObject, shopItemType = new[] {
				Tab(miscWindow, "miscellaneous", "ShopMiscData") } } };
		// The same cell prefab serves both horse and misc items.
		shop.ItemPrefab = shop.ItemMiscPrefab = prefab;
		root.SetActive(true);
		// A short run lets the lists fill their grids from the data assets.
		Host.Run(0.2f);
	}

	static ToggleShopItems Window(GameObject parent, string tab)
	{
		ToggleShopItems window = Make<ToggleShopItems>(tab, parent);
		window.currentEquipmentTab = tab;
		window.ActiveItem = "0";
		return window;
	}

	/// A tab window with its list: window / content / draggable panel / grid.
	static ShopItemType Tab(GameObject mainWindow, string type, string data)
	{
		ToggleShopItems window = Window(mainWindow, type);
		Child<UIDraggablePanel>(window, "Content/Panel");
		// The horseshoe window starts hidden, so the saddle tab is the one shown.
		window.gameObject.SetActive(type != "horseshoe");
		return new ShopItemType { ItemType = type, ShopDataAssets = Resources.Load<TextAsset>("_Data/" + data),
			UIGridItemObject = Child<UIGrid>(window, "Content/Panel/Grid").transform };
	}

	string Detail(string label) { return detail.Find(label).GetComponent<UILabel>().text; }

	void Tap(GameObject window, string type, string id)
	{
		// Cells sit under each grid named by their item id, and a cell's click fills the detail
		// panel.
		window.transform.Find(type + "/Content/Panel/Grid/" + id).gameObject.SendMessage("OnClick");
	}

	void Buy()
	{
		// The buy click opens a confirmation dialog. TapYes on it proceeds, and when money is
		// short a second dialog then appears.
		GameObject.Find("PurchasedButton").SendMessage("OnClick");
		Host.Step();
		Object.FindObjectOfType<DialogBox>().SendMessage("TapYes");
		Host.Step();
	}

	[Fact]
	public void EachTabListsItsItemsAndATapFillsTheDetailPanel()
	{
		Transform grid = horseWindow.transform.Find("saddle/Content/Panel/Grid");
		Assert.Equal(3, grid.childCount);
		Assert.Equal("Racing Saddle", grid.Find("1").GetComponent<ItemController>().LblItemName.text);

		Tap(horseWindow, "saddle", "2");
		Assert.Equal("Champion Saddle", Detail("SelectedItemName"));
		Assert.Equal("18", Detail("ItemCost"));
		Assert.Equal("Diamonds", detail.Find("ImageCoins").GetComponent<UISprite>().spriteName);
		// The endurance fill is 6/15, checked to three decimal places.
		Assert.Equal(6f / 15f, detail.Find("statIcons/endurance/fill").GetComponent<UISprite>().fillAmount, 3);
		// Quantity labels use "pc." for zero and "pcs." for four.
		Assert.Equal("0 pc.", Detail("SelectedQtyLabel"));
		Assert.False(detail.Find("Owned").gameObject.activeSelf);

		DQData.UpdateHorseFood("hay", 4);
		horseWindow.SetActive(false);
		miscWindow.SetActive(true);
		Host.Run(0.2f);
		Tap(miscWindow, "miscellaneous", "12");
		Assert.Equal("Hay", Detail("SelectedItemName"));
		Assert.Equal("4 pcs.", Detail("SelectedQtyLabel"));
		Assert.Equal("10%", Detail("TreatHeart/Label"));
	}

	[Fact]
	public void BuyingDeductsThePriceAndOwnsOrStocksTheItemUnlessMoneyIsShort()
	{
		Tap(horseWindow, "saddle", "1");
		Buy();
		// After the first saddle, 2000 coins drop to 500, the saddle is stored as owned and the
		// buy button's background is hidden.
		Assert.Equal(500, CoinsController.GetCoins());
		Assert.Equal("1", DQData.getPurchasedData("saddle")[0]["id"]);
		Assert.True(detail.Find("Owned").gameObject.activeSelf);
		Assert.False(GameObject.Find("PurchasedButton").transform.Find("Background").gameObject.activeSelf);

		Tap(horseWindow, "saddle", "2");
		Buy();
		DialogBox notEnough = Object.FindObjectOfType<DialogBox>();
		// The second saddle is bought with diamonds and only 5 are held, so nothing is bought and
		// the balance stays at 5.
		Assert.Equal("[F90101]Not enough Diamonds[-]", notEnough.lblMessage.text);
		Assert.Single(DQData.getPurchasedData("saddle"));
		Assert.Equal(5, DiamondsController.GetDiamonds());
		notEnough.SendMessage("TapYes");

		horseWindow.SetActive(false);
		miscWindow.SetActive(true);
		Host.Run(0.2f);
		Tap(miscWindow, "miscellaneous", "12");
		Buy();
		// The hay count starts from zero in this test, so one purchase stocks exactly 1.
		Assert.Equal(1, DQData.GetHorseFoodCount("hay"));
		Assert.Equal("1", Detail("SelectedQtyLabel"));
		Tap(miscWindow, "miscellaneous", "2");
		Buy();
		Assert.Equal("1", DQData.getUdata()["energyShots"]);
		// The energy shot is paid in diamonds, taking the balance from 5 to 3.
		Assert.Equal(3, DiamondsController.GetDiamonds());
		Tap(miscWindow, "miscellaneous", "0");
		Buy();
		// The special item costs more than the remaining coins, so nothing is recorded until 1000
		// coins are added.
		Assert.Empty(DQData.getPurchasedData("special"));
		Assert.Equal("[F90101]Not enough Coins[-]", Object.FindObjectOfType<DialogBox>().lblMessage.text);
		Object.FindObjectOfType<DialogBox>().SendMessage("TapYes");
		CoinsController.AddCoins(1000);
		Tap(miscWindow, "miscellaneous", "0");
		Buy();
		Assert.Equal("0", DQData.getPurchasedData("special")[0]["id"]);
		// 470 is what was left after the saddle and the purchases before it; adding 1000 and
		// paying 800 leaves 670.
		Assert.Equal(470 + 1000 - 800, CoinsController.GetCoins());
	}
}
