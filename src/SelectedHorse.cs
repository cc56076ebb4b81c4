/*
 * Keeps the currently selected horse as static state and turns race results, rest, care and
 * training actions into reads and writes of that horse's saved profile through DQData. data names
 * the horse and rawXMLData caches its flattened profile. Every UpdateHorseData or UpdateHorseStat
 * writes one value and then reloads the cache, so later Get*Data calls in the same method see the
 * new value. Mood, health, rest and training decay are worked out from stored timestamps at read
 * time. GetCombinedStats sums all stat sources into the racing figures.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SelectedHorse : MonoBehaviour 
{
	/// <summary>
	/// Must be set, and RefreshXMLData called, before any Get*Data read. Only the AfterRace
	/// overloads check it for null.
	/// </summary>
	public static HorseData data;
	/// <summary>
	/// Minutes after lastRaceDT before the horse counts as rested.
	/// </summary>
	public static float restingTime = 5;

	/// <summary>
	/// Points given to every stat at 100 health, scaled linearly; for example, 60 health gives 3.
	/// </summary>
	public static float fullHealthStats = 5;

	public static float fullMoodStats = 5;

	/// <summary>
	/// Points lost per whole minute since the matching last-update timestamp, applied lazily in
	/// GetMood and GetHealth.
	/// </summary>
	public static int moodDropPerMin = 2;
	public static int healthDropPerMin = 2;

	/// <summary>
	/// Tag-to-value map of the horse profile from DQData.getHorseDetails. Values are strings that
	/// the Get*Data helpers parse, and they throw if a tag is absent or malformed.
	/// </summary>
	public static Dictionary<string, string> rawXMLData;
	
	// In seconds
	public static void AfterRace(int raceplace, float timeInSec)
	{
		// raceplace is 1-based. The method logs the race, works out the race class from the loaded
		// scene, and updates placing counts, Derby progress, best times and the horse's class. It
		// then pays coins and diamonds, wears equipment and records a trophy.
		if(data == null)
		{
			print("No horse was selected. After-race data not set.");
			return;
		}

		bool isRacePlaceFirst = raceplace == 1;
		bool isRacePlaceSecond = raceplace == 2;
		bool isRacePlaceThird = raceplace == 3;

		UpdateHorseData("lastRaceDT", DateTime.Now.ToString());
		UpdateHorseData("energyShotUsed", "false");
		// Reads the cached count, which the two updates above have just reloaded, and writes it
		// back incremented.
		UpdateHorseData("raceParticipated", ( (GetIntData("raceParticipated") + 1) ).ToString());

		// Captured before the promotion below, so the prize, the Derby checks and the diamond
		// bonus all use the class the horse raced in.
		string horseClass = GetStrData("horseClass");
		string raceClass = string.Empty;
		bool isRacingForRankChange = false;
		bool isDerbyCupQualified = GetBoolData("derbyCupQualified");

		// Determine race class
		switch (Application.loadedLevelName)
		{
			case "carlyle-classic":
				raceClass = "E";
				break;
			case "ocala-oaks":
				raceClass = "D";
				break;
			case "betty-lamar":
				raceClass = "C";
				break;
			case "royal-baron":
				raceClass = "B";
				break;
			case "johnwhitney-stakes":
				raceClass = "A";
				break;
			case "derby-cup":
				raceClass = "Derby";
				break;
			// Any other scene name counts as class E.
			default:
				raceClass = "E";
				break;
		}

		UpdateHorseData("lastRaceClass", raceClass);

		// The qualification flag is used up by the very next single-player race, whatever its
		// result. That race earns the 20-diamond bonus only if it is won.
		if(isDerbyCupQualified)
		{
			UpdateHorseData("derbyCupQualified", "false");
			isRacingForRankChange = true;
		}

		// #records
		if(isRacePlaceFirst)
		{
			UpdateHorseData("raceWon", (GetIntData("raceWon") + 1).ToString());
			// Update user's race win count
			DQData.UpdateUsersData("racesWinCount", "1", "int");
		}
		else if(isRacePlaceSecond)
		{
			UpdateHorseData("racePlace", (GetIntData("racePlace") + 1).ToString());
		}
		else if(isRacePlaceThird)
		{
			UpdateHorseData("raceShow", (GetIntData("raceShow") + 1).ToString());
		}

		if(isRacePlaceFirst || isRacePlaceSecond || isRacePlaceThird)
		{
			// A class-Derby horse that places in an A to E race has that class marked completed.
			// Once all five are marked, the marks are cleared and derbyCupQualified is set. A
			// placing in the Derby race itself matches no case and marks nothing.
			if(horseClass == "Derby")
			{
				// Update user's derby class win count
				DQData.UpdateUsersData("derbyClassWinCount", "1", "int");

				switch (raceClass)
				{
					case "A":
						UpdateHorseStat("raceCompleted", "A", "true");
						break;
					case "B":
						UpdateHorseStat("raceCompleted", "B", "true");
						break;
					case "C":
						UpdateHorseStat("raceCompleted", "C", "true");
						break;
					case "D":
						UpdateHorseStat("raceCompleted", "D", "true");
						break;
					case "E":
						UpdateHorseStat("raceCompleted", "E", "true");
						break;
				}

				// These reads see the mark written just above because UpdateHorseStat reloads
				// rawXMLData. The keys are the tag and the class joined by an underscore.
				if(GetBoolData("raceCompleted_A") && GetBoolData("raceCompleted_B") && GetBoolData("raceCompleted_C") && GetBoolData("raceCompleted_D") && GetBoolData("raceCompleted_E"))
				{
					UpdateHorseStat("raceCompleted", "A", "false");
					UpdateHorseStat("raceCompleted", "B", "false");
					UpdateHorseStat("raceCompleted", "C", "false");
					UpdateHorseStat("raceCompleted", "D", "false");
					UpdateHorseStat("raceCompleted", "E", "false");
					UpdateHorseData("derbyCupQualified", "true");
				}
			}
		}

		if(isRacePlaceFirst || isRacePlaceSecond || isRacePlaceThird)
		{
			if(raceClass == "Derby")
			{
				// Update user's derby cup win count
				DQData.UpdateUsersData("derbyCupWinCount", "1", "int");
			}
		}

		// A stored best time of 0 means there is no record yet, so the first finish in a class
		// always becomes the record. For example, stored 0 then a 62.4 run stores 62.4, and a
		// later 63.0 leaves it.
		switch (raceClass)
		{
			case "Derby":
				if(GetFloatData("bestTime_Derby") > timeInSec || GetFloatData("bestTime_Derby") == 0)
				{
					UpdateHorseStat("bestTime", "Derby", timeInSec.ToString());
				}
				break;
			case "A":
				if(GetFloatData("bestTime_A") > timeInSec || GetFloatData("bestTime_A") == 0)
				{
					UpdateHorseStat("bestTime", "A", timeInSec.ToString());
				}
				break;
			case "B":
				if(GetFloatData("bestTime_B") > timeInSec || GetFloatData("bestTime_B") == 0)
				{
					UpdateHorseStat("bestTime", "B", timeInSec.ToString());
				}
				break;
			case "C":
				if(GetFloatData("bestTime_C") > timeInSec || GetFloatData("bestTime_C") == 0)
				{
					UpdateHorseStat("bestTime", "C", timeInSec.ToString());
				}
				break;
			case "D":
				if(GetFloatData("bestTime_D") > timeInSec || GetFloatData("bestTime_D") == 0)
				{
					UpdateHorseStat("bestTime", "D", timeInSec.ToString());
				}
				break;
			case "E":
				if(GetFloatData("bestTime_E") > timeInSec || GetFloatData("bestTime_E") == 0)
				{
					UpdateHorseStat("bestTime", "E", timeInSec.ToString());
				}
				break;
		}

		// If player placed in the race
		bool isPlace = isRacePlaceFirst || isRacePlaceSecond || isRacePlaceThird;

		if(isPlace)
		{
			// Any top-three placing promotes the horse one class: E to D to C to B to A to Derby.
			// Derby and any unrecognised class stay unchanged.
			switch (horseClass)
			{
				case "Derby":
					break;
				case "A":
					UpdateHorseData("horseClass", "Derby");
					break;
				case "B":
					UpdateHorseData("horseClass", "A");
					break;
				case "C":
					UpdateHorseData("horseClass", "B");
					break;
				case "D":
					UpdateHorseData("horseClass", "C");
					break;
				case "E":
					UpdateHorseData("horseClass", "D");
					break;
			}
		}

		// Get prize money
		int moneyPrize = RacePrize.GetPrize(horseClass, Application.loadedLevelName, raceplace);
			
		// The bonuses are exclusive. Placing while in class A (the run that promotes to Derby)
		// gives 10. Otherwise, winning the race after qualifying gives 20.
		int diamondPrize = 0;
		// Premier move diamond reward
		if(isPlace && horseClass == "A")
		{
			diamondPrize = 10;
		}
		// Derby cup qualified & won logic
		else if(isRacingForRankChange && isRacePlaceFirst)
		{
			diamondPrize = 20;
		}

		CoinsController.AddCoins(moneyPrize);
		DiamondsController.AddDiamonds(diamondPrize);
		// Every equipped horse and jockey item loses 10 durability per race.
		DeductEquipmentDurability(10);
		RefreshXMLData();

		// Add trophy to user's milestones
		string horseName = data.name;
		string dateString = DateTime.Now.ToString();
		// Only places 1 to 9 add a trophy; any other place records nothing.
		switch (raceplace)
		{
		case 1:
			DQCareer.addHorseTrophy("goldtrophy", horseName, dateString);
			break;
		case 2:
			DQCareer.addHorseTrophy("silvertrophy", horseName, dateString);
			break;
		case 3:
			DQCareer.addHorseTrophy("bronzetrophy", horseName, dateString);
			break;
		case 4:
			DQCareer.addHorseTrophy("fourtrophy", horseName, dateString);
			break;
		case 5:
			DQCareer.addHorseTrophy("fivetrophy", horseName, dateString);
			break;
		case 6:
			DQCareer.addHorseTrophy("sixtrophy", horseName, dateString);
			break;
		case 7:
			DQCareer.addHorseTrophy("seventrophy", horseName, dateString);
			break;
		case 8:
			DQCareer.addHorseTrophy("eigthtrophy", horseName, dateString);
			break;
		case 9:
			DQCareer.addHorseTrophy("ninetrophy", horseName, dateString);
			break;
		}
	}
	
	// In seconds
	public static void AfterRace(int raceplace, float timeInSec, bool isMultiplayer)
	{
		#region AfterRace
		// This handler only logs the race time, resets the energy shot, counts the race, pays a
		// prize priced as Derby class for the loaded scene and place, and wears equipment. It
		// makes no class, record, diamond or trophy changes.
		if(data == null)
		{
			print("No horse was selected. After-race data not set.");
			return;
		}

		UpdateHorseData("lastRaceDT", DateTime.Now.ToString());
		UpdateHorseData("energyShotUsed", "false");
		UpdateHorseData("raceParticipated", ( (GetIntData("raceParticipated") + 1) ).ToString());
		
		
		// Get prize money
		int moneyPrize = RacePrize.GetPrize("Derby", Application.loadedLevelName, raceplace);
		
		CoinsController.AddCoins(moneyPrize);
		DeductEquipmentDurability(10);
		RefreshXMLData();
		#endregion AfterRace
	}

	// True - Horse is rested
	public static bool IsHorseRested()
	{
		// 0 marks a horse that has never raced, and it is checked as a string before any date
		// parsing.
		if(GetStrData("lastRaceDT") == "0")
		{
			return true;
		}

		DateTime currentDT = DateTime.Now;
		DateTime restedDT = GetDateTimeData("lastRaceDT").AddMinutes(restingTime);
		bool isEnergyShotUsed = GetBoolData("energyShotUsed");

		// The horse is rested once lastRaceDT plus restingTime is at or before now, or at any time
		// after an energy shot. AfterRace clears the shot flag, so a shot lasts until the next
		// race.
		int comparison = DateTime.Compare(restedDT, currentDT);
		if(comparison <= 0 || isEnergyShotUsed)
		{
			return true;
		}

		return false;
	}

	public static float GetRemainingRestTime()
	{
		DateTime currentDT = DateTime.Now;
		DateTime restedDT = GetDateTimeData("lastRaceDT").AddMinutes(restingTime);
		TimeSpan span = restedDT.Subtract(currentDT);
		// Positive while resting and negative once rest has passed; for example, a last race 2
		// minutes ago with restingTime 5 gives 3.
		return (float)span.TotalMinutes;
	}

	// Deduct resting time in minutes
	public static void DeductRemainingRestTime(float timeToDeduct)
	{
		float remainingTime = GetRemainingRestTime();
		remainingTime -= timeToDeduct;

		// Rest is stored only as lastRaceDT, so the new end time is shifted back to a start time.
		// With remaining 3 and deduct 1, this stores now minus 3 minutes, which plus restingTime 5
		// ends rest at now plus 2.
		DateTime dt = DateTime.Now.AddMinutes(remainingTime - restingTime);

		UpdateHorseData("lastRaceDT", dt.ToString());
	}

	// Add resting time in minutes
	public static void AddRemainingRestTime(float timeToAdd)
	{
		float remainingTime = 0;
		// A rested horse starts from zero rather than a negative remainder, so added rest counts
		// from now.
		if(IsHorseRested())
		{
			remainingTime = 0;
		}
		else
		{
			remainingTime = GetRemainingRestTime();
		}

		remainingTime += timeToAdd;
		// Turns the wanted end time back into a start time: adding 10 to a rested horse stores now
		// plus 5, which ends rest at now plus 10.
		remainingTime -= restingTime;
		
		DateTime dt = DateTime.Now.AddMinutes(remainingTime);
		
		UpdateHorseData("lastRaceDT", dt.ToString());
	}

	// Get mood * (1-100)
	public static int GetMood()
	{
		// The stored meter is its value at moodLastUpdate, and decay is whole minutes times
		// moodDropPerMin. For example, 80 stored 15 minutes ago returns 80 − 30 = 50, clamped to
		// 0..100.
		int mood = GetIntData("moodMeter");
		DateTime lastMoodUpdate = GetDateTimeData("moodLastUpdate");

		DateTime dateTimeNow = DateTime.Now;

		TimeSpan diffTime = dateTimeNow.Subtract(lastMoodUpdate);
		int timeDiff = (int) diffTime.TotalMinutes;

		return Mathf.Clamp( (mood - (timeDiff * moodDropPerMin)), 0, 100);
	}

	// Get health * (1-100)
	public static int GetHealth()
	{
		// Uses the hungerMeter and hungerLastUpdate tags with the same decay and clamp as GetMood.
		int health = GetIntData("hungerMeter");
		DateTime lastHealthUpdate = GetDateTimeData("hungerLastUpdate");
		
		DateTime dateTimeNow = DateTime.Now;
		
		TimeSpan diffTime = dateTimeNow.Subtract(lastHealthUpdate);
		int timeDiff = (int) diffTime.TotalMinutes;
		
		return Mathf.Clamp( (health - (timeDiff * healthDropPerMin)), 0, 100);
	}

	// Add a set amount to Mood variable.
	public static int AddMood(int additionalMood)
	{
		// Saves the decayed value into the meter and restamps the time. Writing the meter without
		// the new timestamp would apply past decay again.
		int mood = GetMood() + additionalMood;
		mood = Mathf.Clamp(mood, 0, 100);

		UpdateHorseData("moodMeter", mood.ToString());
		UpdateHorseData("moodLastUpdate", DateTime.Now.ToString());

		RefreshXMLData();
		return mood;
	}

	// Add a set amount to Health variable.
	public static int AddHealth(int additionalHealth)
	{
		int health = GetHealth() + additionalHealth;
		health = Mathf.Clamp(health, 0, 100);

		UpdateHorseData("hungerMeter", health.ToString());
		UpdateHorseData("hungerLastUpdate", DateTime.Now.ToString());


		
		RefreshXMLData();
		return health;
	}

	public static HorseStats GetBaseStats()
	{
		HorseStats stats = new HorseStats();
		stats.starterStr = rawXMLData["stat_starter"];
		stats.enduranceStr = rawXMLData["stat_endurance"];
		stats.leaderStr = rawXMLData["stat_leader"];
		stats.burstStr = rawXMLData["stat_burst"];
		stats.closerStr = rawXMLData["stat_closer"];
		stats.competitorStr = rawXMLData["stat_competitor"];
		// Parse
		stats.ParseFromStringProperties();

		return stats;
	}

	public static HorseStats GetTrainingStats()
	{
		DateTime lastTrainingUpdateDT = GetDateTimeData("lastTrainingUpdate");
		DateTime dateTimeNow = DateTime.Now;
		
		TimeSpan diffTime = dateTimeNow.Subtract(lastTrainingUpdateDT);
		// Whole days since the last training update, truncated (2 days 20 hours gives 2), are
		// passed to DeductToAll after parsing.
		int timeDiffInDays = (int ) diffTime.TotalDays;

		HorseStats stats = new HorseStats();
		stats.starterStr = rawXMLData["TrainingStat_starter"];
		stats.enduranceStr = rawXMLData["TrainingStat_endurance"];
		stats.leaderStr = rawXMLData["TrainingStat_leader"];
		stats.burstStr = rawXMLData["TrainingStat_burst"];
		stats.closerStr = rawXMLData["TrainingStat_closer"];
		stats.competitorStr = rawXMLData["TrainingStat_competitor"];
		// Parse
		stats.ParseFromStringProperties();
		stats.DeductToAll(timeDiffInDays);

		return stats;
	}

	public static HorseStats GetHorseEquipmentStats()
	{
		HorseStats result = new HorseStats();
		// A new parser is built on every call, so all seven equipment resources are loaded and
		// parsed each time.
		EquipmentXMLParser parser = new EquipmentXMLParser();
		Dictionary<string, string> dict = DQData.getAllEqupmentSaved();
		// Slots are read as slot_0 upward to Count minus one, so saved slot keys must run
		// contiguously from 0.
		for (int i = 0; i < dict.Count; i++)
		{
			string tempItem = dict["slot_"+i];
			// A slot value is a type letter followed by an item id, so s3 means saddle 3. The
			// letter picks the durability category and stats table, and the rest is the id key.
			// Values starting with 0 are skipped as empty.
			string tempStringType = tempItem.ToString().Substring(0, 1);
			if(tempStringType == "0" || string.IsNullOrEmpty(tempStringType))
			{
				continue;
			}

			string tempStringIndex= tempItem.ToString().Replace(tempStringType, string.Empty);
			int tempIntIndex = int.Parse(tempStringIndex);
			
			switch (tempStringType)
			{
			case "h" :
				// Items with durability 0 or less stay equipped but add no stats.
				if(int.Parse(DQData.getEquipmentDurability("horseshoe", tempIntIndex)) > 0)
				{
					result = HorseStats.CombineStats(result, parser.itemsHorseShoeStats[tempStringIndex]);
				}
				break;
			case "s" :
				if(int.Parse(DQData.getEquipmentDurability("saddle", tempIntIndex)) > 0)
				{
					result = HorseStats.CombineStats(result, parser.itemsSaddleStats[tempStringIndex]);
				}
				break;
			case "r" :
				if(int.Parse(DQData.getEquipmentDurability("rein", tempIntIndex)) > 0)
				{
					result = HorseStats.CombineStats(result, parser.itemsReinsStats[tempStringIndex]);
				}
				break;
			case "x" :
				if(int.Parse(DQData.getEquipmentDurability("special", tempIntIndex)) > 0)
				{
					result = HorseStats.CombineStats(result, parser.itemsSpecialStats[tempStringIndex]);
				}
				break;
			default:
				break;
			}
		}

		return result;
	}

	public static HorseStats GetJockeyEquipmentStats()
	{
		HorseStats result = new HorseStats();
		EquipmentXMLParser parser = new EquipmentXMLParser();
		Dictionary<string, string> dict = DQData.getAllJockeyEqupmentSaved();
		for (int i = 0; i < dict.Count; i++)
		{
			string tempItem = dict["slot_"+i];
			string tempStringType = tempItem.ToString().Substring(0, 1);
			if(tempStringType == "0" || string.IsNullOrEmpty(tempStringType))
			{
				continue;
			}
			
			string tempStringIndex= tempItem.ToString().Replace(tempStringType, string.Empty);
			int tempIntIndex = int.Parse(tempStringIndex);
			
			// Same slot format as horse equipment, but here h means helmets, b means boots and w
			// means whip.
			switch (tempStringType)
			{
			case "h" :
				if(int.Parse(DQData.getJockeyEquipmentDurability("helmets", tempIntIndex)) > 0)
				{
					result = HorseStats.CombineStats(result, parser.itemsHelmetStats[tempStringIndex]);
				}
				break;
			case "b" :
				if(int.Parse(DQData.getJockeyEquipmentDurability("boots", tempIntIndex)) > 0)
				{
					result = HorseStats.CombineStats(result, parser.itemsBootsStats[tempStringIndex]);
				}
				break;
			case "w" :
				if(int.Parse(DQData.getJockeyEquipmentDurability("whip", tempIntIndex)) > 0)
				{
					result = HorseStats.CombineStats(result, parser.itemsWhipStats[tempStringIndex]);
				}
				break;
			default:
				break;
			}
		}
		
		return result;
	}

	public static HorseStats GetMoodStats()
	{
		// Scales mood 0..100 to 0..fullMoodStats and floors it; for example, mood 50 gives
		// floor(2.5) = 2 on every stat.
		int commitStat = Mathf.FloorToInt(fullMoodStats * ((float)GetMood() / 100));
		
		return new HorseStats() {burst = commitStat, starter = commitStat, competitor = commitStat, leader = commitStat, closer = commitStat, endurance = commitStat};
	}

	public static HorseStats GetHealthStats()
	{
		int commitStat = Mathf.FloorToInt(fullHealthStats * ((float)GetHealth() / 100));
		
		return new HorseStats() {burst = commitStat, starter = commitStat, competitor = commitStat, leader = commitStat, closer = commitStat, endurance = commitStat};
	}

	public static HorseStats GetFeedingStats()
	{
		float health = (fullHealthStats * ((float)GetHealth() / 100));
		float mood = (fullMoodStats * ((float)GetMood() / 100));

		// The two shares are added before flooring, so 50 health and 50 mood give floor(2.5 + 2.5)
		// = 5. Adding GetHealthStats and GetMoodStats separately would give 4.
		int commitStat = Mathf.FloorToInt(health + mood);
		
		return new HorseStats() {burst = commitStat, starter = commitStat, competitor = commitStat, leader = commitStat, closer = commitStat, endurance = commitStat};
	}


	/// <summary>
	/// Sums base, training, horse equipment, jockey equipment and feeding. Feeding already covers
	/// health and mood.
	/// </summary>
	public static HorseStats GetCombinedStats()
	{
		HorseStats finalStats = new HorseStats();
		finalStats = HorseStats.CombineStats(finalStats, SelectedHorse.GetBaseStats());
		finalStats = HorseStats.CombineStats(finalStats, SelectedHorse.GetTrainingStats());
		finalStats = HorseStats.CombineStats(finalStats, SelectedHorse.GetHorseEquipmentStats());
		finalStats = HorseStats.CombineStats(finalStats, SelectedHorse.GetJockeyEquipmentStats());
		finalStats = HorseStats.CombineStats(finalStats, SelectedHorse.GetFeedingStats());
		
		return finalStats;
	}

	public static void UpdateTrainingStats(HorseStats additionalStats)
	{
		// GetTrainingStats has already applied decay up to now, so lastTrainingUpdate is restamped
		// before saving. Otherwise the same days would be deducted again on the next read.
		HorseStats stats = HorseStats.CombineStats(additionalStats, SelectedHorse.GetTrainingStats());
		
		UpdateHorseData("lastTrainingUpdate", DateTime.Now.ToString());
		stats.ParseToStringProperties();
		UpdateHorseStat("TrainingStat", "starter", stats.starterStr);
		UpdateHorseStat("TrainingStat", "endurance", stats.enduranceStr);
		UpdateHorseStat("TrainingStat", "leader", stats.leaderStr);
		UpdateHorseStat("TrainingStat", "burst", stats.burstStr);
		UpdateHorseStat("TrainingStat", "closer", stats.closerStr);
		UpdateHorseStat("TrainingStat", "competitor", stats.competitorStr);
	}

	public static void DeductEquipmentDurability(int amountToDeduct)
	{
		// Horse equipment
		Dictionary<string, string> dictEquipment = DQData.getAllEqupmentSaved();
		// Jockey equipment
		Dictionary<string, string> dictJockeyEquipment = DQData.getAllJockeyEqupmentSaved();

		// Deduct Horse Equipment Durability
		for (int i = 0; i < dictEquipment.Count; i++)
		{
			string tempItem = dictEquipment["slot_"+i];
			// Same slot decoding as GetHorseEquipmentStats. Every equipped item is lowered, even
			// one already at 0.
			string tempStringType = tempItem.ToString().Substring(0, 1);
			if(tempStringType == "0" || string.IsNullOrEmpty(tempStringType))
			{
				continue;
			}
			
			string tempStringIndex= tempItem.ToString().Replace(tempStringType, string.Empty);
			int tempIntIndex = int.Parse(tempStringIndex);
			
			switch (tempStringType)
			{
			case "h" :
				DQData.updateEquipmentDurability("horseshoe", tempIntIndex, (-amountToDeduct));
				break;
			case "s" :
				DQData.updateEquipmentDurability("saddle", tempIntIndex, (-amountToDeduct));
				break;
			case "r" :
				DQData.updateEquipmentDurability("rein", tempIntIndex, (-amountToDeduct));
				break;
			case "x" :
				DQData.updateEquipmentDurability("special", tempIntIndex, (-amountToDeduct));
				break;
			default:
				break;
			}
		}

		// Deduct Jockey Equipment Durability
		for (int i = 0; i < dictJockeyEquipment.Count; i++)
		{
			string tempItem = dictJockeyEquipment["slot_"+i];
			string tempStringType = tempItem.ToString().Substring(0, 1);
			if(tempStringType == "0" || string.IsNullOrEmpty(tempStringType))
			{
				continue;
			}
			
			string tempStringIndex= tempItem.ToString().Replace(tempStringType, string.Empty);
			int tempIntIndex = int.Parse(tempStringIndex);
			
			switch (tempStringType)
			{
			case "h" :
				DQData.updateJockeyEquipmentDurability("helmets", tempIntIndex, (-amountToDeduct));
				break;
			case "b" :
				DQData.updateJockeyEquipmentDurability("boots", tempIntIndex, (-amountToDeduct));
				break;
			case "w" :
				DQData.updateJockeyEquipmentDurability("whip", tempIntIndex, (-amountToDeduct));
				break;
			default:
				break;
			}
		}
	}


	/// <summary>
	/// Each write reloads rawXMLData, so reads after a write see it, and several writes mean
	/// several reloads.
	/// </summary>
	public static void UpdateHorseData(string tag, string val)
	{
		DQData.UpdateHorseProfile(data.name, tag, val, "string");
		RefreshXMLData();
	}

	public static void UpdateHorseStat(string tag, string subTag, string val)
	{
		DQData.UpdateHorseStat(data.name, tag, subTag, val, "string");
		RefreshXMLData();
	}

	public static int GetIntData(string tag)
	{
		return int.Parse(rawXMLData[tag]);
	}

	public static float GetFloatData(string tag)
	{
		return float.Parse(rawXMLData[tag]);
	}

	public static string GetStrData(string tag)
	{
		return rawXMLData[tag];
	}

	public static bool GetBoolData(string tag)
	{
		// Only a value equal to true, ignoring case, gives true; anything else gives false.
		return rawXMLData[tag].ToLower() == "true" ? true : false;
	}

	public static DateTime GetDateTimeData(string tag)
	{
		return DateTime.Parse(rawXMLData[tag]);
	}

	public static void RefreshXMLData()
	{
		rawXMLData = DQData.getHorseDetails(data.name);
	}
}
