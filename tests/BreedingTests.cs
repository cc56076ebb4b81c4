/*
 * Builds the parent selection screen and the foal screen in code, sets up the user data each check
 * needs, and drives the screens by the messages their buttons send. ParentsScreen and FoalScreen
 * load the scene, register the dialogs, make the coin counters and wire the controller under a
 * root that is switched on last, so the screen starts with everything in place. The breeding
 * checks cover where the parent lists come from, the stable and coin checks before a foal, and the
 * price, stats, naming and saving of the foal. StableTests in the same file drive the stable
 * window the same way for upgrades, the stable name and the timed chores.
 */
using System;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// Breeding: the parents screen ("ParentSelector") and the foal screen ("NewHorse").
public class BreedingTests : GameTest
{
	public BreedingTests()
	{
		// xUnit makes a new instance for each test, so each one starts from a fresh profile.
		DQData.createUserXML();
	}

	static BreedingParentSelectorUIController ParentsScreen()
	{
		Load("ParentSelector");
		BootScene.RegisterDialogs();
		MakeCounters();
		GameObject root = Root();
		BreedingParentSelectorUIController screen = Wire(Make<BreedingParentSelectorUIController>("Breeding", root));
		screen.horseAnimations = new[] { "idle", "eat" };
		// The root is switched on only after wiring, so the controller starts with its fields set.
		root.SetActive(true);
		Host.Run(0.1f);
		return screen;
	}

	[Fact]
	public void ParentsComeFromTheStockAndThePlayersOwnHorsesByGender()
	{
		BreedingParentSelectorUIController screen = ParentsScreen();
		// With no horses of the player's own, the back button and both player tabs are hidden and
		// stock horses fill both sides.
		Assert.False(screen.backButton.activeSelf);
		Assert.False(screen.tabUserLeft.activeSelf);
		Assert.Equal("Thunder Road", screen.leftHorseName.text);
		Assert.Equal("Sweet Hollow Stables", screen.leftStableName.text);
		Assert.Equal("Morning Star", screen.rightHorseName.text);
		// Moving to the next left horse also changes the static left parent that the foal screen
		// reads.
		screen.SendMessage("LoadLeftNextHorse");
		Assert.Equal("Copper King", screen.leftHorseName.text);
		Assert.Equal("Copper King", BreedingParentSelector.leftParent.horseName);

		DQData.UpdateUsersData("stableType", "small", "string");
		// A small stable leaves room to breed; the female goes to the right side, the player's tab
		// there is shown, and the left stays on stock.
		Breed("Dusk", "Female", 60);
		screen = ParentsScreen();
		Assert.True(screen.backButton.activeSelf);
		Assert.True(screen.tabUserRight.activeSelf);
		Assert.False(screen.tabUserLeft.activeSelf);
		Assert.Equal("Dusk", screen.rightHorseName.text);
		Assert.Equal("My Stables", screen.rightStableName.text);
		// "1" switches the right side back to stock.
		screen.SendMessage("UpdateStockUsageRight", "1");
		Assert.Equal("Morning Star", screen.rightHorseName.text);
	}

	[Fact]
	public void TheStableSizeAndTheCoinsAreCheckedBeforeTheFoal()
	{
		// In the starter stable, one horse already fills it, so opening the screen shows the
		// full-stable dialog, and yes opens the stable tab of the horse screen.
		Breed("Dusk", "Female");
		BreedingParentSelectorUIController screen = ParentsScreen();
		DialogBox full = Object.FindObjectOfType<DialogBox>();
		Assert.Equal("You need a bigger stable to breed more horses.", full.message);
		Answer("TapYes");
		Assert.Equal("Horses", Application.loadedLevelName);
		Assert.Equal("WindowStable", UIWindowButtonCustom.tabToOpen);

		DQData.UpdateUsersData("stableType", "small", "string");
		// 2000 - 1000 leaves 1000 coins, too few to breed, so the check sends the player to the
		// horse screen.
		DQData.UpdateUsersData("coins", "-1000", "int");
		screen = ParentsScreen();
		screen.SendMessage("CheckAndLoadBreedingResults");
		Answer("TapYes");
		Assert.Equal("Horses", Application.loadedLevelName);

		screen = ParentsScreen();
		// With 2000 coins again the check passes and the foal screen loads.
		CoinsController.AddCoins(1000);
		screen.SendMessage("CheckAndLoadBreedingResults");
		Host.Step();
		Assert.Equal("NewHorse", Application.loadedLevelName);
	}

	static BreedingNewHorseUIController FoalScreen()
	{
		Load("NewHorse");
		BootScene.RegisterDialogs();
		MakeCounters();
		GameObject root = Root();
		BreedingNewHorseUIController screen = Wire(Make<BreedingNewHorseUIController>("NewHorse", root));
		// Gender marks are in the order random, male, female.
		screen.genderCheckMarks = new[] { new GameObject("Random"), new GameObject("Male"), new GameObject("Female") };
		screen.horseSkinCheckMarks = new GameObject[15];
		for (int i = 0; i < 15; i++)
		{
			screen.horseSkinCheckMarks[i] = new GameObject("Check" + i);
			// Fifteen skin marks and centerer children named 00 to 14, so a skin name such as "05"
			// maps to mark 5.
			Child<Transform>(screen.horseSkinCenterer, i.ToString("00"));
		}
		screen.horseSkinPrices = new[] { new GameObject("SkinPrice") };
		screen.coinIcons = new[] { new GameObject("Coin") };
		root.SetActive(true);
		Host.Step();
		return screen;
	}

	[Fact]
	public void TheFoalIsBredPaidForNamedAndSavedAndATakenNameIsRefused()
	{
		// Both parents are set directly, since the foal screen reads them from these static
		// fields; their stats are 50 and 60.
		BreedingParentSelector.leftParent = new BreedingData("Sweet Hollow Stables", "", "Thunder Road", 3, new HorseStats(50));
		BreedingParentSelector.rightParent = new BreedingData("Sweet Hollow Stables", "", "Morning Star", 1, new HorseStats(60));
		// A horse named Star is bred first so that the name can be refused later.
		Breed("Star", "Female");
		BreedingNewHorseUIController screen = FoalScreen();
		screen.SendMessage("SetGender", "Male");
		screen.SendMessage("SetHorseSkin", "05");
		Assert.True(screen.horseSkinCheckMarks[5].activeSelf);
		screen.SendMessage("ValidateAndSave");
		Host.Step();
		// The foal costs 2600, more than the starting 2000.
		Assert.StartsWith("You have insufficient coins. You need 2600", Object.FindObjectOfType<DialogBox>().message);
		Answer("TapYes");

		CoinsController.AddCoins(1000);
		screen.SendMessage("ValidateAndSave");
		Answer("TapYes");
		// 2000 + 1000 - 2600 = 400 left after paying.
		Assert.Equal(400, CoinsController.GetCoins());
		// The name field appears only after the foal animation, so time is run before checking it.
		Host.Run(2.1f);
		Assert.True(screen.horseNameTextfield.gameObject.activeSelf);
		// ((50 + 60) / 2) * 0.4 = 22, plus 1 to 5
		Assert.InRange(screen.burst.GetComponent<UISlider>().sliderValue, 0.23f, 0.27f);

		screen.SendMessage("HorseNameSet", "Star");
		screen.SendMessage("SaveHorse");
		Host.Step();
		Assert.Equal("Unable to save horse. Horse name already exists.", Object.FindObjectOfType<DialogBox>().message);
		Answer("TapYes");
		screen.SendMessage("HorseNameSet", "Nova");
		screen.SendMessage("SaveHorse");
		Host.Step();
		Assert.Equal("Horses", Application.loadedLevelName);
		var foal = DQData.getHorseDetails("Nova");
		// Skin "05" is saved as "5".
		Assert.Equal(new[] { "Male", "5" }, new[] { foal["gender"], foal["skin"] });
		Assert.InRange(int.Parse(foal["stat_starter"]), 23, 27);
	}
}

/// The stable window: upgrades, its name, and the chores.
public class StableTests : GameTest
{
	public StableTests()
	{
		// Each test starts on the horse screen with a fresh profile, its dialogs and counters.
		DQData.createUserXML();
		Load("Horses");
		BootScene.RegisterDialogs();
		MakeCounters();
	}

	[Fact]
	public void ABiggerStableIsBoughtWithDiamondsAndTooFewLeadToTheDiamondShop()
	{
		GameObject root = Root();
		StableController stable = Wire(Make<StableController>("Stable", root));
		// The stables are ordered from starter to pro, and each selection is wired under the
		// selection panel.
		string[] types = { "starter", "small", "medium", "large", "pro" };
		stable.theStables = new Stable[5];
		stable.stableSelections = new StableSelection[5];
		for (int i = 0; i < 5; i++)
		{
			stable.theStables[i] = new Stable { xmlStr = types[i], spriteName = "stable_" + types[i] };
			stable.stableSelections[i] = Wire(Make<StableSelection>(types[i], stable.selectionPanel.gameObject));
		}
		root.SetActive(true);
		Host.Step();
		Assert.Equal("My Stables", stable.stableName.text);
		Assert.True(stable.stableSelections[0].checkmark.activeSelf);
		// The next size up costs 100 diamonds.
		Assert.Equal("100", stable.stableSelections[1].price.text);

		// Only 5 diamonds at the start, so the stable cannot be bought and yes opens the diamond
		// shop.
		stable.SendMessage("StableClick", "1");
		Assert.Equal("Not Enough Diamonds", Object.FindObjectOfType<DialogBox>().title);
		Answer("TapYes");
		Assert.NotNull(Object.FindObjectOfType<AddDiamondsDialog>());
		Object.FindObjectOfType<AddDiamondsDialog>().SendMessage("ExitDialog");

		DiamondsController.AddDiamonds(200);
		stable.SendMessage("StableClick", "1");
		// No leaves the stable as it was.
		Answer("TapNo");
		Assert.Equal("starter", DQData.getUdata()["stableType"]);
		stable.SendMessage("StableClick", "1");
		Answer("TapYes");
		Assert.Equal("small", DQData.getUdata()["stableType"]);
		// 5 + 200 - 100 = 105.
		Assert.Equal(105, DiamondsController.GetDiamonds());
		Assert.Equal("stable_small", stable.stableSprite.spriteName);
		// After the upgrade the next size, medium, is priced at 100 too.
		Assert.Equal("100", stable.stableSelections[2].price.text);

		stable.SendMessage("UpdateStableName", "Blue Barn");
		Assert.Equal("Blue Barn", DQData.getUdata()["stableName"]);
		// Outside the editor a name like a developer command is only a name.
		stable.SendMessage("UpdateStableName", "tapsy_cheat diamond 500");
		Assert.Equal("tapsy_cheat diamond 500", DQData.getUdata()["stableName"]);
		// The diamond count is unchanged.
		Assert.Equal(105, DiamondsController.GetDiamonds());
	}

	[Fact]
	public void AChoreFinishesAfterItsTimeSoonerInABiggerStableAndPaysItsCoins()
	{
		GameObject root = Root();
		ActivitiesController chores = Wire(Make<ActivitiesController>("Chores", root));
		// The reward tween calls back RewardAnimDone on the reward object when it ends.
		chores.actReward.rewardTween.eventReceiver = chores.actReward.gameObject;
		chores.actReward.rewardTween.callWhenFinished = "RewardAnimDone";
		chores.activitiesUI = new Activity[9];
		for (int i = 0; i < 9; i++)
		{
			chores.activitiesUI[i] = Make<Activity>("Chore" + (i + 1), root);
			chores.activitiesUI[i].actController = chores;
			Wire(chores.activitiesUI[i]);
			// Chore indexes are the strings "1" to "9", used as keys of the stable activity data.
			chores.activitiesUI[i].activityIndex = (i + 1).ToString();
		}
		root.SetActive(true);
		Host.Step();

		Activity sweep = chores.activitiesUI[0];
		sweep.SendMessage("OnClick");
		Host.Run(1.2f);
		Assert.True(sweep.cooldownUI.gameObject.activeSelf);
		// Starting a chore writes "1" under key 1.0.
		Assert.Equal("1", DQData.GetStableActivities("1.0"));

		// Ten minutes in the starter stable: six minutes on is not yet done.
		DQData.UpdateStableActivities("1.1", DateTime.Now.AddMinutes(-6).ToString());
		root.SetActive(false);
		root.SetActive(true);
		Host.Run(1.2f);
		Assert.False(sweep.activityCoin.activeSelf);

		// Twice as fast in a small stable.
		DQData.UpdateUsersData("stableType", "small", "string");
		root.SetActive(false);
		root.SetActive(true);
		Host.Run(1.2f);
		Assert.True(sweep.activityCoin.activeSelf);

		sweep.SendMessage("OnClick");
		// Collecting clears the start time to "0".
		Assert.Equal("0", DQData.GetStableActivities("1.1"));
		Host.Run(1.5f);
		// The coins are paid after the reward animation: 2000 + 5.
		Assert.Equal(2005, CoinsController.GetCoins());
		Assert.False(sweep.activityCoin.activeSelf);
	}
}
