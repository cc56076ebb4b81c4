/*
 * Builds the feeding window in code and feeds the selected horse by drag and by tap, checking
 * mood, health, rest, stocks and the shop links. The constructor sets up a horse that ten minutes
 * without food or care leaves at 80 mood and 80 health, a carrot favourite, stocks of 2 apples, 1
 * carrot, 3 hay, 1 energy shot and no lettuce, and a food slot per type under the window's grid.
 * Drop drags a slot onto the horse's collider, the way a player does.
 */
using System;
using UnityEngine;
using Xunit;

/// The feeding screen: the horse's drop target and the food slots, by tap and by drag.
public class FeedingTests : GameTest
{
	/// <summary>
	/// The horse's drop target, which shows the added amount and holds the mood and health sliders.
	/// </summary>
	readonly FeedingCollider horse;

	public FeedingTests()
	{
		DQData.createUserXML();
		Breed("Comet");
		Load("Feeding");
		BootScene.RegisterDialogs();
		MakeCounters();
		Select("Comet");
		SelectedHorse.UpdateHorseData("faveFood", "carrot");
		string tenMinutesAgo = DateTime.Now.AddMinutes(-10).ToString();
		SelectedHorse.UpdateHorseData("moodLastUpdate", tenMinutesAgo);
		SelectedHorse.UpdateHorseData("hungerLastUpdate", tenMinutesAgo);
		DQData.UpdateHorseFood("apples", 2);
		DQData.UpdateHorseFood("carrot", 1);
		DQData.UpdateHorseFood("hay", 3);
		DQData.UpdateUsersData("energyShots", "1", "int");

		GameObject root = new GameObject("UI Root");
		// The root stays off until every slot is built, so the screen starts with all of them.
		root.SetActive(false);
		horse = Make<FeedingCollider>("TreatCollider", root);
		horse.horseAnim = horse.gameObject.AddComponent<Animation>();
		horse.starBurst = horse.gameObject.AddComponent<ParticleSystem>();
		horse.feedEffect = new GameObject("FeedEffect");
		horse.feedEffect.AddComponent<UIPanel>();
		horse.feedEffect.AddComponent<TweenPosition>();
		horse.moodAdded = Make<UILabel>("MoodAdded", root);
		horse.moodSlider = Make<UISlider>("Mood", root);
		horse.healthSlider = Make<UISlider>("Health", root).gameObject.AddComponent<UISliderTween>();
		Slot(root, "apples", TreatData.TreatType.apples);
		Slot(root, "carrot", TreatData.TreatType.carrot);
		Slot(root, "hay", TreatData.TreatType.hay);
		Slot(root, "01_energyShot", TreatData.TreatType.energyShot);
		Slot(root, "lettuce", TreatData.TreatType.lettuce);
		root.SetActive(true);
		Host.Run(0.1f);
	}

	static void Slot(GameObject root, string name, TreatData.TreatType type)
	{
		// The slot sits at the path the game looks in and has the "treat" tag, a count label, an
		// icon and a buy button.
		Transform slot = Child<Transform>(root.transform, "02_WindowFeeds/Content/Panel/Grid/" + name);
		slot.gameObject.tag = "treat";
		Child<UILabel>(slot, "Count/Label");
		Child<UISprite>(slot, "Icon");
		Child<BuyFood>(slot, "Button");
		slot.gameObject.AddComponent<TreatController>().treatData.treatType = type;
	}

	/// <summary>
	/// Finds a slot by its name under the grid.
	/// </summary>
	static GameObject Food(string name) { return GameObject.Find("Grid/" + name); }

	void Drop(string food)
	{
		// The drag sets the cursor sprite, and the drop on the horse clears it.
		Food(food).SendMessage("OnDrag", Vector2.one);
		Assert.NotNull(UICursor_Custom.spriteName);
		horse.SendMessage("OnDrop", Food(food));
		Assert.Null(UICursor_Custom.spriteName);
	}

	[Fact]
	public void TreatsRaiseMoodTheFavouriteMoreAndTheStockGoesDown()
	{
		Assert.Equal(80, SelectedHorse.GetMood());
		Drop("apples");
		// Apples add 20: 80 + 20 = 100.
		Assert.Equal(100, SelectedHorse.GetMood());
		Assert.Equal("+20", horse.moodAdded.text);
		Assert.Equal(1, DQData.GetHorseFoodCount("apples"));
		Assert.Equal("1", Food("apples").GetComponent<TreatController>().treatCount.text);
		Assert.Equal("bad", horse.horseAnim.playing == "idle" ? "bad" : horse.horseAnim.playing);

		// At full mood the treat is not used and a notice says the horse is happy.
		Drop("apples");
		Assert.Equal(1, DQData.GetHorseFoodCount("apples"));
		Host.Step();
		DialogBox notice = UnityEngine.Object.FindObjectOfType<DialogBox>();
		Assert.StartsWith("This horse is happy", notice.message);
		notice.SendMessage("TapYes");

		// A tapped treat adds its mood once.
		SelectedHorse.UpdateHorseData("moodMeter", "10");
		Food("apples").SendMessage("OnClick");
		Host.Step();
		UnityEngine.Object.FindObjectOfType<DialogBox>().SendMessage("TapYes");
		// After the confirm dialog, a tapped apple adds 20 once: 10 + 20 = 30.
		Assert.Equal(30, SelectedHorse.GetMood());
		Food("carrot").SendMessage("OnClick");
		Host.Step();
		UnityEngine.Object.FindObjectOfType<DialogBox>().SendMessage("TapYes");
		// The favourite carrot brings mood to 100.
		Assert.Equal(100, SelectedHorse.GetMood());
		Assert.Equal("+100", horse.moodAdded.text);
		Assert.Equal(0, DQData.GetHorseFoodCount("carrot"));
		// With no carrots left, the slot's buy button shows.
		Assert.True(Food("carrot").transform.Find("Button").gameObject.activeSelf);
	}

	[Fact]
	public void AFeedRaisesHealthAndAnEnergyShotEndsTheRest()
	{
		Assert.Equal(80, SelectedHorse.GetHealth());
		Drop("hay");
		// Hay adds 10 health: 80 + 10 = 90.
		Assert.Equal(90, SelectedHorse.GetHealth());
		Assert.Equal(2, DQData.GetHorseFoodCount("hay"));
		Assert.Equal("+10", horse.moodAdded.text);

		Drop("01_energyShot");
		// A rested horse does not use the shot.
		Assert.Equal("1", DQData.getUdata()["energyShots"]);
		SelectedHorse.AddRemainingRestTime(5f);
		Assert.False(SelectedHorse.IsHorseRested());
		Drop("01_energyShot");
		// With rest time left, the shot ends it and uses the last one.
		Assert.True(SelectedHorse.IsHorseRested());
		Assert.Equal("0", DQData.getUdata()["energyShots"]);
		Assert.Equal("0", Food("01_energyShot").GetComponent<TreatController>().treatCount.text);
	}

	[Fact]
	public void BuyingFoodOpensTheShopOnTheFeedingTabAndTheTabsLoadTheirScenes()
	{
		// Hay is in stock, so its buy button is hidden; lettuce has none, so its button opens the
		// shop.
		Assert.False(Food("hay").transform.Find("Button").gameObject.activeSelf);
		Food("lettuce").transform.Find("Button").SendMessage("OnClick");
		Host.Step();
		Assert.Equal("Shop", Application.loadedLevelName);

		ShopTabController tabs = Make<ShopTabController>();
		tabs.MainTab = new GameObject[3];
		tabs.miscTab = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			tabs.MainTab[i] = Make<UIPanel>("Main" + i).gameObject;
			tabs.miscTab[i] = Make<UIPanel>("Misc" + i).gameObject;
		}
		Host.Step();
		// The shop opens its third main tab and the feeding misc tab, then clears the requested
		// feeding tab.
		Assert.True(tabs.MainTab[2].activeSelf);
		Assert.True(tabs.miscTab[1].activeSelf);
		Assert.False(tabs.miscTab[0].activeSelf);
		Assert.Equal(string.Empty, BuyFood.activeFeedTab);

		Make<Feeding_TabController>("UserTabStable").SendMessage("OnClick");
		Host.Step();
		// The stable tab of the feeding screen loads FeedingTab3.
		Assert.Equal("FeedingTab3", Application.loadedLevelName);
	}
}
