/*
 * Checks the rules of the data layer that the rest of the game leans on: int writes add to the
 * stored value and return the new total, string writes replace it, and counts and durability stay
 * inside their ranges. It also covers when a change marks the data unsynced, how horse fields read
 * back as flat keys, duplicate horses and purchases, and the import of an old profile.
 */
using System.Collections.Generic;
using Xunit;

/// The rules the data's callers rest on.
public class DataRulesTests : GameTest
{
	public DataRulesTests()
	{
		DQData.createUserXML();
	}

	[Fact]
	public void IntWritesAddAndStringWritesSet()
	{
		// Adding 0 reads the starting value, 2000; adding -10 then gives 1990.
		Assert.Equal("2000", DQData.UpdateUsersData("coins", "0", "int"));
		Assert.Equal("1990", DQData.UpdateUsersData("coins", "-10", "int"));
		Assert.Equal("Blue Barn", DQData.UpdateUsersData("stableName", "Blue Barn", "string"));
		Assert.Equal("1", DQData.UpdateUsersData("energyShots", "1", "int"));
		// 1 - 1 = 0.
		Assert.Equal("0", DQData.UpdateUsersData("energyShots", "-1", "int"));
		DQData.UpdateHorseFood("hay", 3);
		DQData.UpdateHorseFood("hay", -1);
		// Food counts add the same way: 3 - 1 = 2.
		Assert.Equal(2, DQData.GetHorseFoodCount("hay"));
	}

	[Fact]
	public void AChangeMarksTheDataUnsyncedAndCountsUpButTheSyncBookkeepingDoesNot()
	{
		// Writing the sync fields themselves neither marks the data unsynced nor counts as an
		// update.
		DQData.UpdateUsersData("isSync", "1", "string");
		DQData.UpdateUsersData("DateCloudUpdate", DQData.getCurrentSystemtime(), "string");
		Assert.Equal("1", DQData.getUdata()["isSync"]);
		Assert.Equal("0", DQData.getUdata()["updateCount"]);

		DQData.UpdateUsersData("coins", "5", "int");
		Breed("Comet");
		Assert.Equal("0", DQData.getUdata()["isSync"]);
		// One coin write and one bred horse make two updates.
		Assert.Equal("2", DQData.getUdata()["updateCount"]);
	}

	[Fact]
	public void HorseValuesReadBackFlatAndADuplicateFoalIsRefused()
	{
		// The third argument sets the horse's starting stats, read back as stat_starter.
		Assert.Equal("success", Breed("Comet", "Female", 12));
		Assert.Equal("duplicate", Breed("Comet"));
		DQData.UpdateHorseStat("Comet", "TrainingStat", "starter", "3", "int");
		DQData.UpdateHorseStat("Comet", "TrainingStat", "starter", "2", "int");
		DQData.UpdateHorseStat("Comet", "bestTime", "A", "70.5", "string");
		DQData.UpdateHorseProfile("Comet", "horseClass", "C", "string");

		Dictionary<string, string> horse = DQData.getHorseDetails("Comet");
		Assert.Equal("12", horse["stat_starter"]);
		// Training stat writes add: 3 + 2 = 5, read back as group_field.
		Assert.Equal("5", horse["TrainingStat_starter"]);
		Assert.Equal("70.5", horse["bestTime_A"]);
		Assert.Equal("C", horse["horseClass"]);
		Assert.Equal("Female", horse["gender"]);
		Assert.Single(DQData.getHorseList());

		DQData.deleteHorseData("Comet");
		Assert.Empty(DQData.getHorseList());
	}

	[Fact]
	public void EquippedSlotsReadBackAsSlotNAndDurabilityStaysInPercent()
	{
		DQData.UpdateHorseEqupmentSlot("2", "r1");
		Dictionary<string, string> slots = DQData.getAllEqupmentSaved();
		// Slots read back as slot_N; an empty slot reads "00".
		Assert.Equal("r1", slots["slot_2"]);
		Assert.Equal("00", slots["slot_0"]);
		DQData.UpdateHorseEqupmentSlot("5", "x0");
		// Equipping slot 5 makes slots 0 to 5, six in all.
		Assert.Equal(6, DQData.getAllEqupmentSaved().Count);

		DQData.PurchasedJockeyEqupment("boots", 2);
		DQData.PurchasedJockeyEqupment("boots", 2);
		// Buying the same item twice keeps one entry.
		Assert.Single(DQData.getJockeyPurchasedData("boots"));
		DQData.updateJockeyEquipmentDurability("boots", 2, -30);
		// 100 - 30 = 70; a further -90 stops at 0, and +500 stops at 100.
		Assert.Equal("70", DQData.getJockeyEquipmentDurability("boots", 2));
		DQData.updateJockeyEquipmentDurability("boots", 2, -90);
		Assert.Equal("0", DQData.getJockeyPurchasedData("boots")[0]["durability"]);
		DQData.updateJockeyEquipmentDurability("boots", 2, 500);
		Assert.Equal("100", DQData.getJockeyEquipmentDurability("boots", 2));
	}

	[Fact]
	public void TheOldProfileIsImportedWhenThereIsOne()
	{
		// "notexist" means there is no old profile to import.
		Assert.Equal("notexist", DQData.migrateOldDataFiles());

		Breed("Comet");
		System.IO.File.Copy(Documents + "UserData.xml", Documents + "profileS3.xml");
		DQData.createUserXML();
		DQData.UpdateUsersData("playerID", "p-7", "string");
		Assert.Equal("success", DQData.migrateOldDataFilesFromBackup("profileS3"));
		Assert.Equal("Comet", DQData.getHorseList()[0]["name"]);
		// The import keeps the player id of the current profile.
		Assert.Equal("p-7", DQData.getUdata()["playerID"]);
	}
}
