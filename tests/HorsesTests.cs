/*
 * Tests the horses screen, the horse selector, selling, the race and care branches and the scene
 * tabs. xUnit makes a new instance for every test, so the constructor creates fresh user and
 * career data each time. Horses are bred, selected and rested before a screen is built, and the
 * screen reads them when its root is activated. Dialogs are answered to follow each branch to the
 * scene it loads.
 */
using UnityEngine;
using Xunit;

/// The horses screen, selling, breeding, the stable and its chores.
public class HorsesTests : GameTest
{
	public HorsesTests()
	{
		DQData.createUserXML();
		DQCareer.createUserCareerXML();
	}

	/// <summary>
	/// Loads "Horses", registers the dialogs and counters, wires the controller under an inactive
	/// root, gives it two arrow buttons, then activates it and steps once.
	/// </summary>
	static HorsesController HorsesScreen()
	{
		Load("Horses");
		BootScene.RegisterDialogs();
		MakeCounters();
		GameObject root = Root();
		HorsesController screen = Wire(Make<HorsesController>("Horses", root));
		screen.arrowButtons = new[] { new GameObject("Prev"), new GameObject("Next") };
		root.SetActive(true);
		Host.Step();
		return screen;
	}

	[Fact]
	public void TheHorsesScreenPagesThroughTheHorsesAndShowsTheirBars()
	{
		// Comet is bred with stats of 30 and Dusk with 50; Dusk gets skin 7 and 2.5 rest, and
		// currentHorseIndex 0 opens the screen on Comet though Dusk is selected.
		Breed("Comet", "Male", 30);
		Breed("Dusk", "Female", 50);
		DQData.UpdateHorseProfile("Dusk", "skin", "7", "string");
		Select("Dusk");
		SelectedHorse.AddRemainingRestTime(2.5f);
		HorsesController.currentHorseIndex = 0;
		HorsesController screen = HorsesScreen();
		Host.Run(2f);

		Assert.Equal("Comet", screen.horseName.text);
		Assert.Equal("IconMale", screen.horseGenderSprite.spriteName);
		Assert.True(screen.arrowButtons[1].activeSelf);
		// Comet has no rest time left, so its energy bar is full.
		Assert.Equal(1f, screen.energy.GetComponent<UISlider>().sliderValue);
		// A base starter of 30 fills 0.3 of the bar.
		Assert.Equal(0.3f, screen.statsController.statValues_Base.starter.GetComponent<UISprite>().fillAmount, 2);
		// mood 100 adds 5 on top of training (none): 35
		Assert.Equal(0.35f, screen.statsController.statValues_Mood.starter.GetComponent<UISprite>().fillAmount, 2);

		screen.SendMessage("SelectNextHorse");
		Host.Run(2f);
		Assert.Equal("Dusk", SelectedHorse.data.name);
		Assert.Equal("femaleIcon", screen.horseGenderSprite.spriteName);
		Assert.Equal("horse textures/7", screen.horseRenderer.material.mainTexture.name);
		// Dusk's energy bar shows about half after its rest time.
		Assert.InRange(screen.energy.GetComponent<UISlider>().sliderValue, 0.45f, 0.55f);
		Assert.Equal(0.5f, screen.statsController.statValues_Base.starter.GetComponent<UISprite>().fillAmount, 2);
		// Next on the last horse stays on Dusk.
		screen.SendMessage("SelectNextHorse");
		Assert.Equal("Dusk", SelectedHorse.data.name);
	}

	[Fact]
	public void TheHorseSelectorStartsOnTheSelectedHorseAndPages()
	{
		Breed("Comet");
		Breed("Dusk", "Female");
		Select("Dusk");
		SelectedHorse.AddRemainingRestTime(2.5f);
		Load("Feeding");
		GameObject root = Root();
		HorseSelector selector = Wire(Make<HorseSelector>("Selector", root));
		selector.arrowButtons = new[] { new GameObject("Prev"), new GameObject("Next") };
		root.SetActive(true);
		// The selector opens on the selected horse Dusk with a tinted energy bar; Prev moves to
		// Comet with a white, full bar.
		Host.Run(1f);
		Assert.Equal("Dusk", selector.horseName.text);
		Assert.NotEqual(Color.white, selector.energyBarSprite.color);
		selector.SendMessage("SelectPrevHorse");
		Host.Run(1f);
		Assert.Equal("Comet", SelectedHorse.data.name);
		Assert.Equal(Color.white, selector.energyBarSprite.color);
		Assert.Equal(1f, selector.energy.GetComponent<UISlider>().sliderValue);
	}

	[Fact]
	public void ARestedHorseGoesToTheRaceAndATiredOneToTheCareTab()
	{
		Breed("Comet");
		HorsesController.currentHorseIndex = 0;
		HorsesController screen = HorsesScreen();
		// A rested horse goes straight to "Race_Singleplayer".
		screen.SendMessage("LoadPreRaceScene");
		Host.Step();
		Assert.Equal("Race_Singleplayer", Application.loadedLevelName);

		screen = HorsesScreen();
		// With 3 rest, the tired dialog appears; answering yes loads "Feeding" with the care tab
		// to open.
		SelectedHorse.AddRemainingRestTime(3f);
		screen.SendMessage("LoadPreRaceScene");
		Host.Step();
		Assert.StartsWith("Comet is still tired", Object.FindObjectOfType<DialogBox>().message);
		Answer("TapYes");
		Assert.Equal("Feeding", Application.loadedLevelName);
		Assert.Equal("03_WindowCare", UIWindowButtonCustom.tabToOpen);
	}

	[Fact]
	public void SellingPaysByClassAndTheLastHorseLeadsToBreeding()
	{
		Breed("Comet");
		Breed("Dusk");
		// A class B horse sells for 1800, so two confirmations take coins from 2000 to 3800; Dusk
		// is left first and "Horses" reloads.
		DQData.UpdateHorseProfile("Comet", "horseClass", "B", "string");
		HorsesController.currentHorseIndex = 0;
		HorsesController screen = HorsesScreen();
		screen.SendMessage("SellHorseConfirm");
		Host.Step();
		Assert.Contains("FOR [00aa00]1800", Object.FindObjectOfType<DialogBox>().message);
		Answer("TapYes");
		Answer("TapYes");
		Assert.Equal("3800", DQData.getUdata()["coins"]);
		Assert.Equal("Dusk", DQData.getHorseList()[0]["name"]);
		Assert.Equal("Horses", Application.loadedLevelName);

		screen = HorsesScreen();
		// Selling the last horse empties the list and loads "ParentSelector".
		screen.SendMessage("SellHorseConfirm");
		Answer("TapYes");
		Answer("TapYes");
		Assert.Empty(DQData.getHorseList());
		Assert.Equal("ParentSelector", Application.loadedLevelName);

		// The back key goes to the horses screen, which runs without horses, as the feeding
		// screen's selector does.
		HorsesScreen();
		HorseSelector selector = Wire(Make<HorseSelector>("Selector"));
		selector.arrowButtons = new[] { new GameObject("Prev"), new GameObject("Next") };
		// Three seconds run with no horses; the test passes if neither component throws.
		Host.Run(3f);
	}

	[Fact]
	public void TabsAndButtonsLoadTheirScenes()
	{
		Make<TabController>("UserTabStable").SendMessage("OnClick");
		Host.Step();
		Assert.Equal("TabStable", Application.loadedLevelName);
		Make<HorseButtonController>("ShopBG").SendMessage("OnClick");
		Host.Step();
		Assert.Equal("ShopHorseshoe", Application.loadedLevelName);

		TabActiveController.tabToShow = "jockey";
		TabActiveController tabs = Make<TabActiveController>();
		tabs.tabs = new[] { new GameObject("Horse"), new GameObject("Jockey") };
		tabs.tabs[1].SetActive(false);
		Host.Step();
		Assert.True(tabs.tabs[1].activeSelf);
		Assert.False(tabs.tabs[0].activeSelf);
		// tabToShow is static, so it is set back to "horses" for later tests.
		TabActiveController.tabToShow = "horses";
	}
}
