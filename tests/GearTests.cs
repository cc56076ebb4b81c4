/*
 * Builds the horse and jockey gear screens in an inactive hierarchy, records purchases, durability
 * and equipped slots in the saved user data, then activates the root and drives NGUI clicks and
 * drag and drop to check the saved slots, the listed gear and repairs. Build must come before the
 * data calls, because it recreates the user XML. Start must come after them, since the screen's
 * components only start once the root is active. JockeyLooksTests saves the jockey's jacket,
 * colour, gender and name, then builds the screen again after a reset to read them back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// The horse and jockey gear screens ("Items"), built as the scene is: the description panel,
/// the repair button, the equipped slots and one purchased list per gear type; items move by
/// NGUI's drag and drop.
public class GearTests : GameTest
{
	/// <summary>
	/// The "UI Root" of the latest Build; Equipped and Listed search below it, so after the repair
	/// test's second Build they see the jockey screen.
	/// </summary>
	GameObject root;

	/// <summary>
	/// Creates a slot named by its index under parent, with the "icon" and "Background" sprites
	/// added before the box type, and returns the box; Equipped and Listed find slots by that
	/// index.
	/// </summary>
	static Component Slot(Component parent, string name, Type box)
	{
		GameObject slot = new GameObject(name);
		slot.transform.parent = parent.transform;
		Child<UISprite>(slot.transform, "icon");
		Child<UISprite>(slot.transform, "Background");
		return slot.AddComponent(box);
	}

	/// tabs: the purchased lists' window names with their shop lists; equipped: the slot count.
	void Build(bool jockey, string[] tabs, string[] lists, int equipped)
	{
		// Build recreates the user XML, so every test records its purchases and slots only after
		// calling it.
		DQData.createUserXML();
		Load("Items");
		BootScene.RegisterDialogs();
		MakeCounters();
		root = new GameObject("UI Root");
		// The root stays inactive while the hierarchy and fields are set up, so no component under
		// it wakes before Start activates it.
		root.SetActive(false);
		Transform description = Child<Transform>(root.transform, "Description");
		foreach (string label in new[] { "item_description", "item_name", "durabilityLabel" })
			Child<UILabel>(description, label);
		foreach (string sprite in new[] { "icon", "01_image", "durabilityIcon" })
			Child<UISprite>(description, sprite);
		// Each stat gets a fill sprite and a UIFilledTween on the same "fill" object.
		foreach (string stat in new[] { "burst", "closer", "competitor", "endurance", "leader", "starter" })
		{
			Child<UISprite>(description, "statIcons/" + stat + "/fill");
			Child<UIFilledTween>(description, "statIcons/" + stat + "/fill");
		}
		Child<UIPanel>(root.transform, "BottomRight/Repair");
		// The repair component, horse or jockey by the flag, goes on the same "BottomRight/Repair"
		// object that carries the UIPanel; the repair test finds it by that path.
		Child<Transform>(root.transform, "BottomRight/Repair").gameObject.AddComponent(jockey ? typeof(RepairJockeyItem) : typeof(RepairItem));

		ItemXML xml = Child<ItemXML>(root.transform, "XML");
		// One shop data asset per entry of lists, loaded from Resources under "_Data/" in the
		// order given.
		xml.XMLData = lists.Select(l => Resources.Load<TextAsset>("_Data/" + l)).ToArray();
		Type box = jockey ? typeof(JockeyItemBox) : typeof(ItemBox);
		Component[] purchased = new Component[tabs.Length];
		GameObject[] windows = new GameObject[tabs.Length];
		for (int i = 0; i < tabs.Length; i++)
		{
			// Each list sits at Tabs/<tab>/Content/Panel/List; three parents up is the tab object
			// itself, which every equipped slot's tab controller receives as its windows.
			Transform list = Child<Transform>(root.transform, "Tabs/" + tabs[i] + "/Content/Panel/List");
			windows[i] = list.parent.parent.parent.gameObject;
			// Every list gets its own ItemXML pointing at the shared data array.
			list.gameObject.AddComponent<ItemXML>().XMLData = xml.XMLData;
			purchased[i] = list.gameObject.AddComponent(jockey ? typeof(JockeyItems_PurchasedController) : typeof(Items_PurchasedController));
			// Four list places per tab, named "0" to "3".
			for (int j = 0; j < 4; j++)
				Slot(list, j.ToString(), box);
		}
		Component specific = Child<Transform>(root.transform, "equipped").gameObject.AddComponent(jockey ? typeof(JockeyItemSpecificEquip) : typeof(ItemSpecificEquip));
		// The array's element type is the controllers' runtime type rather than Component, so it
		// fits a field typed as an array of that controller.
		Array purchasedArray = Array.CreateInstance(purchased[0].GetType(), purchased.Length);
		Array.Copy(purchased, purchasedArray, purchased.Length);
		Set(specific, "itemsPurchased", purchasedArray);
		// Each equipped slot is tagged "equipped", loads through the shared XML and gets a tab
		// controller holding all tab windows and the equip component.
		for (int i = 0; i < equipped; i++)
		{
			Component slot = Slot(specific, i.ToString(), box);
			slot.gameObject.tag = "equipped";
			Set(slot.gameObject.AddComponent(jockey ? typeof(JockeyItem_LoadXML) : typeof(Item_LoadXML)), "itemXML", xml);
			Component tab = slot.gameObject.AddComponent(jockey ? typeof(JockeyItems_TabController) : typeof(Items_TabController));
			Set(tab, "itemTabs", windows);
			Set(tab, "itemSpecific", specific);
		}
	}

	void Start()
	{
		// Activating the root lets every component wake and start; 0.2 seconds of frames then run.
		root.SetActive(true);
		Host.Run(0.2f);
	}

	GameObject Equipped(string slot) { return root.transform.Find("equipped/" + slot).gameObject; }
	GameObject Listed(string tab, int index) { return root.transform.Find("Tabs/" + tab + "/Content/Panel/List/" + index).gameObject; }

	static void DragAndDrop(GameObject from, GameObject to)
	{
		// NGUI's drag with a one-unit delta goes to the dragged item, then the drop with that item
		// goes to the target; 0.1 seconds run after.
		from.SendMessage("OnDrag", Vector2.one);
		to.SendMessage("OnDrop", from);
		Host.Run(0.1f);
	}

	[Fact]
	public void HorseGearIsListedEquippedSwappedAndUnequippedOnePerType()
	{
		// Four horse gear tabs with their shop lists in the same order, and four equipped slots.
		Build(false, new[] { "01_HorseShoe", "02_Saddle", "03_Rein", "04_Special" }, new[] { "ShopHorseshoeData", "ShopSaddleData", "ShopReinData", "ShopMiscData" }, 4);
		DQData.PurchasedEqupment("horseshoe", 0);
		DQData.PurchasedEqupment("horseshoe", 1);
		DQData.PurchasedEqupment("saddle", 2);
		// Horseshoe 1 loses 60 of its durability, which the list later shows as "40".
		DQData.updateEquipmentDurability("horseshoe", 1, -60);
		// Slot 0 holds "h0", the horseshoe bought at index 0; its list place 0 then shows an empty
		// item while horseshoe 1 keeps place 1.
		DQData.UpdateHorseEqupmentSlot("0", "h0");
		Start();

		ItemBox shoe = Equipped("0").GetComponent<ItemBox>();
		Assert.Equal("Steel Shoes", shoe.itemData.name);
		Assert.Equal(ItemData.ItemType.None, Listed("01_HorseShoe", 0).GetComponent<ItemBox>().itemData.itemType);
		ItemBox plates = Listed("01_HorseShoe", 1).GetComponent<ItemBox>();
		Assert.Equal("Racing Plates", plates.itemData.name);
		Assert.Equal("40", plates.itemData.durability);
		// Worn gear shows a background that is not white.
		Assert.NotEqual(Color.white, plates.itemData.background.color);

		// Swap: the worn plates go on, the steel shoes back to the list.
		DragAndDrop(plates.gameObject, shoe.gameObject);
		// The boxes stay in place while their data moves: after the swap the list box in plates
		// holds the steel shoes and the equipped box shows the worn background.
		Assert.Equal("h1", DQData.getAllEqupmentSaved()["slot_0"]);
		Assert.Equal("Steel Shoes", plates.itemData.name);
		Assert.NotEqual(Color.white, shoe.itemData.background.color);

		// Equip into an empty slot, then a second horseshoe pushes the first one out.
		DragAndDrop(Listed("02_Saddle", 0), Equipped("1"));
		Assert.Equal("s2", DQData.getAllEqupmentSaved()["slot_1"]);
		// plates now holds the steel shoes ("h0"); dropped on slot 2, they are saved there and
		// slot 0 becomes "00", and the racing plates return to list place 1.
		DragAndDrop(plates.gameObject, Equipped("2"));
		Assert.Equal("h0", DQData.getAllEqupmentSaved()["slot_2"]);
		Assert.Equal("00", DQData.getAllEqupmentSaved()["slot_0"]);
		Assert.Equal("Racing Plates", Listed("01_HorseShoe", 1).GetComponent<ItemBox>().itemData.name);

		// Unequip: back to an empty place in its list.
		DragAndDrop(Equipped("1"), Listed("02_Saddle", 1));
		Assert.Equal("00", DQData.getAllEqupmentSaved()["slot_1"]);
		Assert.Equal("Champion Saddle", Listed("02_Saddle", 1).GetComponent<ItemBox>().itemData.name);

		// Dropped on gear of another type, nothing is swapped and both slots keep their gear.
		DragAndDrop(Listed("02_Saddle", 1), Equipped("1"));
		DragAndDrop(Equipped("2"), Equipped("1"));
		Assert.Equal("h0", DQData.getAllEqupmentSaved()["slot_2"]);
		Assert.Equal("s2", DQData.getAllEqupmentSaved()["slot_1"]);
	}

	[Fact]
	public void JockeyGearIsListedEquippedAndSwapped()
	{
		// Three jockey tabs and three slots; whips 0 and 2 and helmet 1 are bought, and slot 2
		// holds "w0".
		Build(true, new[] { "01_Helmet", "02_Boots", "03_Whip" }, new[] { "ShopHelmetData", "ShopBootsData", "ShopWhipData" }, 3);
		DQData.PurchasedJockeyEqupment("whip", 0);
		DQData.PurchasedJockeyEqupment("whip", 2);
		DQData.PurchasedJockeyEqupment("helmets", 1);
		DQData.UpdateJockeyEqupmentSlot("2", "w0");
		Start();

		JockeyItemBox whip = Equipped("2").GetComponent<JockeyItemBox>();
		Assert.Equal("Short Whip", whip.itemData.name);
		// The whip bought at index 2 is listed at place 1; swapped onto slot 2 it is saved as
		// "w2".
		JockeyItemBox champion = Listed("03_Whip", 1).GetComponent<JockeyItemBox>();
		Assert.Equal("Champion Whip", champion.itemData.name);

		DragAndDrop(champion.gameObject, whip.gameObject);
		Assert.Equal("w2", DQData.getAllJockeyEqupmentSaved()["slot_2"]);
		// Helmet 1, listed at place 0, goes into empty slot 0 as "h1" and is marked Equipped.
		DragAndDrop(Listed("01_Helmet", 0), Equipped("0"));
		Assert.Equal("h1", DQData.getAllJockeyEqupmentSaved()["slot_0"]);
		Assert.Equal(JockeyItemData.JockeyItemStatus.Equipped, Equipped("0").GetComponent<JockeyItemBox>().itemData.itemStatus);

		// Dropped on gear of another type, nothing is swapped and the helmet's slot keeps it.
		DragAndDrop(Equipped("0"), Equipped("2"));
		Assert.Equal("h1", DQData.getAllJockeyEqupmentSaved()["slot_0"]);
		// Moved within its list a whip stays unequipped, so swapped in later it is saved in its slot.
		DragAndDrop(Listed("03_Whip", 1), Listed("03_Whip", 2));
		DragAndDrop(Listed("03_Whip", 2), Equipped("2"));
		Assert.Equal("w0", DQData.getAllJockeyEqupmentSaved()["slot_2"]);
		Assert.Equal("Champion Whip", Listed("03_Whip", 2).GetComponent<JockeyItemBox>().itemData.name);
	}

	[Fact]
	public void RepairBringsDurabilityBackForItsCost()
	{
		// Only the saddle tab is built, with all four shop lists; the saddle bought at index 1 is
		// listed at place 0 and left at 70 after losing 30.
		Build(false, new[] { "02_Saddle" }, new[] { "ShopHorseshoeData", "ShopSaddleData", "ShopReinData", "ShopMiscData" }, 4);
		DQData.PurchasedEqupment("saddle", 1);
		DQData.updateEquipmentDurability("saddle", 1, -30);
		Start();

		// Clicking the listed saddle fills the description panel, including its durability.
		Listed("02_Saddle", 0).SendMessage("OnClick");
		Assert.Equal("70%", GameObject.Find("Description/durabilityLabel").GetComponent<UILabel>().text);
		GameObject repair = GameObject.Find("BottomRight/Repair");
		// The repair click opens a confirmation dialog; one step lets it appear before TapYes
		// accepts.
		repair.SendMessage("OnClick");
		Host.Step();
		UnityEngine.Object.FindObjectOfType<DialogBox>().SendMessage("TapYes");
		Assert.Equal("100", DQData.getEquipmentDurability("saddle", 1));
		// The repair costs 450, taken from the 2000 coins the test starts with.
		Assert.Equal(2000 - 450, CoinsController.GetCoins());
		Assert.Equal("100%", GameObject.Find("Description/durabilityLabel").GetComponent<UILabel>().text);

		// Building again recreates the user data, so repairing the boots' 50 lost points is
		// checked against 2000 coins once more, costing 225.
		Build(true, new[] { "02_Boots" }, new[] { "ShopHelmetData", "ShopBootsData", "ShopWhipData" }, 3);
		DQData.PurchasedJockeyEqupment("boots", 0);
		DQData.updateJockeyEquipmentDurability("boots", 0, -50);
		Start();
		Listed("02_Boots", 0).SendMessage("OnClick");
		GameObject.Find("BottomRight/Repair").SendMessage("OnClick");
		Host.Step();
		UnityEngine.Object.FindObjectOfType<DialogBox>().SendMessage("TapYes");
		Assert.Equal("100", DQData.getJockeyEquipmentDurability("boots", 0));
		Assert.Equal(2000 - 225, CoinsController.GetCoins());
	}
}

/// The jockey's looks: jacket, colour, gender and name.
public class JockeyLooksTests : GameTest
{
	/// <summary>
	/// Makes the jockey controller under an inactive root, assigns its meshes, labels, sprites, 13
	/// sweaters, 13 design checks and 10 colour checks, then activates it and runs 0.1 seconds;
	/// each call makes a new screen that loads the saved looks.
	/// </summary>
	JockeyController Build()
	{
		GameObject root = new GameObject("UI Root");
		root.SetActive(false);
		JockeyController looks = Make<JockeyController>("Jockey", root);
		looks.viewportJacket = new GameObject("Viewport");
		looks.viewportJacketHolder = new GameObject("ViewportHolder");
		looks.jockey = new GameObject("JockeyModel");
		// The model's SkinnedMeshRenderer is where the tests read the gender mesh and the jacket
		// texture.
		looks.jockey.AddComponent<SkinnedMeshRenderer>();
		looks.ponyTail = new GameObject("PonyTail");
		looks.jockeyMale = new Mesh { name = "male" };
		looks.jockeyFemale = new Mesh { name = "female" };
		looks.jockeyName = Make<UILabel>("Name");
		looks.maleIconSprite = Make<UISprite>("Male");
		looks.femaleIconSprite = Make<UISprite>("Female");
		looks.sweaterCollect = new GameObject[13];
		looks.checkDesigns = new GameObject[13];
		looks.checkColors = new GameObject[10];
		for (int i = 0; i < 13; i++)
		{
			looks.sweaterCollect[i] = new GameObject("Sweater" + i);
			// Only the sweaters get renderers, for the tests to read their textures.
			looks.sweaterCollect[i].AddComponent<MeshRenderer>();
			looks.checkDesigns[i] = new GameObject("CheckDesign" + i);
			if (i < 10) looks.checkColors[i] = new GameObject("CheckColor" + i);
		}
		root.SetActive(true);
		Host.Run(0.1f);
		return looks;
	}

	[Fact]
	public void JacketColourGenderAndNameAreSavedAndLoadedAgain()
	{
		DQData.createUserXML();
		JockeyController looks = Build();
		// Design button 4 shows texture folder jock4 and is saved as "4"; colour button 6 shows
		// the colour check at index 5, is saved as "3" and picks texture "3".
		looks.SendMessage("ClickButtonDesign4");
		looks.SendMessage("ClickButtonColor6");
		looks.SendMessage("ChangeGender", "Female");
		looks.SendMessage("UpdateJockeyName", "Dusty");
		Assert.Equal("jockey textures/jock4/3", looks.jockey.GetComponent<Renderer>().material.mainTexture.name);
		Assert.True(looks.checkColors[5].activeSelf);
		// The last sweater, index 12, shows folder jock13 in the chosen colour.
		Assert.Equal("jockey textures/jock13/3", looks.sweaterCollect[12].GetComponent<Renderer>().material.mainTexture.name);
		// The controller is deactivated before the saved user data is read.
		looks.gameObject.SetActive(false);

		Dictionary<string, string> user = DQData.getUdata();
		Assert.Equal(new[] { "4", "3", "Female", "Dusty" }, new[] { user["jockeyJacket"], user["jockeyColor"], user["jockeyGender"], user["jockeyName"] });

		Host.Reset(DataFolder);
		// A new screen after the reset shows the saved looks: the female mesh, the pony tail, the
		// design check at index 3 for design 4 and the same texture.
		looks = Build();
		Assert.Equal("Dusty", looks.jockeyName.text);
		Assert.Equal("female", looks.jockey.GetComponent<SkinnedMeshRenderer>().sharedMesh.name);
		Assert.True(looks.ponyTail.activeSelf);
		Assert.True(looks.checkDesigns[3].activeSelf);
		Assert.Equal("jockey textures/jock4/3", looks.jockey.GetComponent<Renderer>().material.mainTexture.name);
	}

	[Fact]
	public void TheCentredJacketShowsItsButton()
	{
		// Three jackets under a grid with UICenterOnChild, each with an "Image Button".
		GameObject grid = new GameObject("Grid");
		UICenterOnChild centre = grid.AddComponent<UICenterOnChild>();
		for (int i = 0; i < 3; i++)
		{
			GameObject jacket = new GameObject("Jacket" + i);
			jacket.transform.parent = grid.transform;
			Child<UIImageButton>(jacket.transform, "Image Button");
		}
		JacketSelector selector = Make<JacketSelector>();
		selector.centerItem = centre;
		selector.uiGrid = grid;
		// One step lets the selector start before Recenter; only the centred jacket, the first,
		// shows its button.
		Host.Step();
		centre.Recenter();
		Assert.True(grid.transform.Find("Jacket0/Image Button").gameObject.activeSelf);
		Assert.False(grid.transform.Find("Jacket1/Image Button").gameObject.activeSelf);
	}
}
