/*
 * Checks the game's data through its public calls: first and second start, coin and diamond
 * counters, career trophies, and the selected horse's combined stats, rest, mood, health and race
 * results. Each test makes its files first, then selects a horse where it needs one, calls the
 * game code and reads back both the return values and the stored data. Worked values rest on the
 * starting 2000 coins and 5 diamonds a new profile has.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class DataTests : GameTest
{
	[Fact]
	public void FirstStartCreatesTheDataFilesAndBacksUpTheOldProfile()
	{
		Directory.CreateDirectory(Documents + "profiles");
		// An old profile with 77 coins must be copied to profile_v1.xml on first start, not
		// imported.
		File.WriteAllText(Documents + "profiles/profile.xml", "<UserData><user><coins>77</coins></user></UserData>");

		// Adding the initializer and stepping once runs the first start.
		new GameObject("GameInitializer").AddComponent<GameInitializer>();
		Host.Step();

		Assert.True(GameInitializer.firstRun);
		Assert.Equal(1, DQData.CheckUserXMLExist());
		Assert.Equal(1, DQCareer.CheckCareerXMLExist());
		Assert.Equal("2000", DQData.getUdata()["coins"]);
		Assert.Contains("<coins>77</coins>", File.ReadAllText(Documents + "profile_v1.xml"));

		// A second start keeps the player's data.
		DQData.UpdateUsersData("coins", "5", "int");
		// Restarts on the same files; the player pref and the 2005 coins show that nothing was
		// made again.
		Host.Reset(DataFolder);
		new GameObject("GameInitializer").AddComponent<GameInitializer>();
		Host.Step();
		Assert.Equal(1, PlayerPrefs.GetInt("not_first_run"));
		Assert.Equal("2005", DQData.getUdata()["coins"]);
	}

	[Fact]
	public void CoinsAndDiamondsAreAddedAndDeductedThroughTheData()
	{
		DQData.createUserXML();
		MakeCounters();

		// 2000 + 500 = 2500, then 2500 - 200 = 2300.
		Assert.Equal(2500, CoinsController.AddCoins(500));
		Assert.Equal(2300, CoinsController.DeductCoins(200));
		Assert.Equal("2300", GameObject.Find("Coins").GetComponent<UILabel>().text);
		// Lifetime coins count only additions, so the deduction leaves 2500.
		Assert.Equal("2500", DQData.getUdata()["lifetimeCoins"]);

		// 5 + 10 = 15, then 15 - 3 = 12.
		Assert.Equal(15, DiamondsController.AddDiamonds(10));
		Assert.Equal(12, DiamondsController.DeductDiamonds(3));
		Assert.Equal("12", GameObject.Find("Diamonds").GetComponent<UILabel>().text);
	}

	[Fact]
	public void CareerTrophiesAreAddedListedAndCounted()
	{
		DQData.createUserXML();
		DQCareer.createUserCareerXML();
		Assert.Equal("success", DQCareer.addHorseTrophy("goldtrophy", "Comet", "01/02/2026"));
		DQCareer.addHorseTrophy("goldtrophy", "Blaze", "01/03/2026");
		DQCareer.addHorseTrophy("goldtrophy", "Comet", "01/04/2026");

		Dictionary<string, string> gold = DQCareer.getTrophyData("goldtrophy");
		// Entries are numbered from 0 in the order added, so 1 is the second trophy and 2 the
		// third.
		Assert.Equal("Blaze", gold["1_name"]);
		Assert.Equal("01/04/2026", gold["2_time"]);
		Assert.Equal(2, DQCareer.CountHorseTrophy("Comet", "goldtrophy"));
		Assert.Equal(3, DQCareer.CountAllTrophy("goldtrophy"));
		Assert.Equal(0, DQCareer.CountAllTrophy("silvertrophy"));
	}

	[Fact]
	public void TheCurrentHorseCombinesItsStatsWithTheEquippedGear()
	{
		DQData.createUserXML();
		Breed("Comet");
		Select("Comet");
		DQData.PurchasedEqupment("horseshoe", 0);
		DQData.UpdateHorseEqupmentSlot("0", "h0");
		DQData.PurchasedJockeyEqupment("whip", 1);
		DQData.UpdateJockeyEqupmentSlot("2", "w1");
		SelectedHorse.UpdateTrainingStats(new HorseStats(4));

		HorseStats stats = SelectedHorse.GetCombinedStats();
		// base 10, training 4, full mood and health 5 + 5, horseshoe 0: starter 3, whip 1: burst 4.
		Assert.Equal(10 + 4 + 10 + 3, stats.starter);
		Assert.Equal(10 + 4 + 10 + 4, stats.burst);
		Assert.Equal(10 + 4 + 10 + 1, stats.endurance);

		// Worn out gear adds nothing.
		DQData.updateEquipmentDurability("horseshoe", 0, -100);
		Assert.Equal(10 + 4 + 10, SelectedHorse.GetCombinedStats().starter);
	}

	[Fact]
	public void RestMoodAndHealthFollowTheClockAndAreSaved()
	{
		DQData.createUserXML();
		Breed("Comet");
		Select("Comet");
		Assert.True(SelectedHorse.IsHorseRested());

		// Rest time is counted in seconds and runs down with the clock.
		SelectedHorse.AddRemainingRestTime(3f);
		Assert.False(SelectedHorse.IsHorseRested());
		Assert.InRange(SelectedHorse.GetRemainingRestTime(), 2.9f, 3f);
		SelectedHorse.DeductRemainingRestTime(3f);
		Assert.True(SelectedHorse.IsHorseRested());

		// Ten minutes unfed and unloved cost 2 points a minute.
		string tenMinutesAgo = DateTime.Now.AddMinutes(-10).ToString();
		SelectedHorse.UpdateHorseData("moodLastUpdate", tenMinutesAgo);
		SelectedHorse.UpdateHorseData("hungerLastUpdate", tenMinutesAgo);
		Assert.Equal(80, SelectedHorse.GetMood());
		Assert.Equal(80, SelectedHorse.GetHealth());
		// Adding 10 to 80 gives 90; health is capped at 100, so 80 + 50 gives 100.
		Assert.Equal(90, SelectedHorse.AddMood(10));
		Assert.Equal(100, SelectedHorse.AddHealth(50));
		Assert.Equal("90", DQData.getHorseDetails("Comet")["moodMeter"]);
	}

	[Fact]
	public void AfterARaceThePlaceClassPrizeTrophyAndGearWearAreWritten()
	{
		DQData.createUserXML();
		DQCareer.createUserCareerXML();
		Breed("Comet");
		DQData.PurchasedEqupment("saddle", 1);
		DQData.UpdateHorseEqupmentSlot("1", "s1");
		Load("carlyle-classic");
		MakeCounters();
		Select("Comet");

		// Place 1 in 61.5 s on this class E course.
		SelectedHorse.AfterRace(1, 61.5f);

		Dictionary<string, string> horse = DQData.getHorseDetails("Comet");
		Assert.Equal("1", horse["raceParticipated"]);
		Assert.Equal("1", horse["raceWon"]);
		// A win moves the horse from class E to D and stores the time as its best for E.
		Assert.Equal("D", horse["horseClass"]);
		Assert.Equal("E", horse["lastRaceClass"]);
		Assert.Equal("61.5", horse["bestTime_E"]);
		Assert.False(SelectedHorse.IsHorseRested());
		// 2000 + 200 prize.
		Assert.Equal("2200", DQData.getUdata()["coins"]);
		Assert.Equal("1", DQData.getUdata()["racesWinCount"]);
		Assert.Equal(1, DQCareer.CountHorseTrophy("Comet", "goldtrophy"));
		// One race wears the saddle from 100 to 90.
		Assert.Equal("90", DQData.getEquipmentDurability("saddle", 1));
	}
}
