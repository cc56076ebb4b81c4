/*
 * Keeps the player's save as one XML document, with no state held between calls. Each public
 * method loads the whole file, finds or creates the section it needs and edits it. Writes then go
 * back to disk through Save. Key/value sections go through Entry, GetValue, SetValue and
 * WriteValue. Gear is stored as "item" elements whose type, id and durability are attributes, and
 * equipped gear as ordered "slot" elements. Stock breeding horses are read only from a bundled
 * text asset. Imports merge another file of the same layout into this one. Methods that call Load
 * need UserData.xml to exist and parse, and only getHorseList checks this first.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// The player's data, kept in UserData.xml in the documents folder beside Career.xml:
/// user values, horses, food stock, owned gear with durability, equipped slots, training
/// cooldowns and stable activities. "int" writes add a signed amount; "string" writes set.
/// Every change but the cloud bookkeeping marks the data unsynced and counts up updateCount.
/// </summary>
public static class DQData
{
	static string dataPath = "UserData";
	/// <summary>
	/// A Resources path given without a file extension, the form Resources.Load expects.
	/// </summary>
	static string stockHorsesPath = "_Data/BreedingHorses";

	/// <summary>
	/// Save leaves isSync and updateCount alone for writes to these keys, so writing isSync "1" is
	/// not undone in the same save.
	/// </summary>
	static readonly string[] syncKeys = { "isSync", "updateCount", "DateCloudUpdate", "playerID", "cloudSaving", "cloudSavingReminder" };
	/// <summary>
	/// An import never copies these user keys, so this installation keeps its own account id,
	/// migration flags and sync state.
	/// </summary>
	static readonly string[] accountKeys = { "playerID", "migrate", "S3migration", "cloudSaving", "cloudSavingReminder", "isSync", "updateCount", "DateCloudUpdate" };
	/// <summary>
	/// SaveBreedHorseToXML reads each stat from details as "child" plus the capitalised name, e.g.
	/// "burst" gives "childBurst".
	/// </summary>
	static readonly string[] statNames = { "starter", "endurance", "burst", "leader", "closer", "competitor" };
	static readonly string[] favouriteFoods = { "apples", "sugarCubes", "muffins", "carrot", "turnip", "lettuce", "watermelon", "peach", "pumpkin" };

	public static string GetOldDocumentsPath()
	{
		// CreateDirectory does nothing when the folder already exists. Every path built from this
		// one therefore has its folder ready, and the trailing slash lets callers append a file
		// name.
		string path = Application.persistentDataPath + "/Documents/";
		Directory.CreateDirectory(path);
		return path;
	}

	static string UserXMLPath()
	{
		return GetOldDocumentsPath() + dataPath + ".xml";
	}

	#region file

	/// <summary>
	/// Returns 1 when UserData.xml exists and is not empty, and 0 otherwise.
	/// </summary>
	public static int CheckUserXMLExist()
	{
		string path = UserXMLPath();
		// A file of only whitespace also counts as missing. A non-empty file that is not valid XML
		// still gives 1, and Load throws on it later.
		if (!File.Exists(path) || File.ReadAllText(path).Trim() == string.Empty)
			return 0;
		return 1;
	}

	/// <summary>
	/// Writes a new UserData.xml with the defaults, replacing any file there.
	/// </summary>
	public static void createUserXML()
	{
		XmlDocument doc = new XmlDocument();
		XmlElement root = doc.CreateElement("UserData");
		doc.AppendChild(root);
		XmlElement user = AddElement(root, "user");
		// One local timestamp, in the current culture's format, used as the first
		// cloudSavingReminder value.
		string now = getCurrentSystemtime();
		string[,] defaults = {
			{ "coins", "2000" }, { "lifetimeCoins", "2000" }, { "diamonds", "5" }, { "energyShots", "0" },
			{ "stableType", "starter" }, { "stableName", "My Stables" }, { "sessionNum", "0" }, { "cheater", "0" },
			{ "migrate", "0" }, { "S3migration", "0" }, { "cloudSaving", "0" }, { "cloudSavingReminder", now },
			{ "playerID", "0" }, { "updateCount", "0" }, { "DateCloudUpdate", "0" }, { "isSync", "0" },
			{ "purchaser", "false" }, { "purchaseCount", "0" }, { "jockeyJacket", "1" }, { "jockeyColor", "1" },
			{ "jockeyGender", "Male" }, { "jockeyName", "Jockey" }, { "tutorialDone", "0" }, { "racesWinCount", "0" },
			{ "derbyClassWinCount", "0" }, { "derbyCupWinCount", "0" }
		};
		// Each row becomes an element named by its key under user. Every value is stored as text,
		// and WriteValue parses numbers back on each "int" write.
		for (int i = 0; i < defaults.GetLength(0); i++)
			AddElement(user, defaults[i, 0]).InnerText = defaults[i, 1];

		AddElement(root, "horses");
		XmlElement food = AddElement(root, "food");
		// One zero counter per TreatType except none. UpdateHorseFood still creates any counter
		// that is missing.
		foreach (TreatData.TreatType type in Enum.GetValues(typeof(TreatData.TreatType)))
			if (type != TreatData.TreatType.none)
				SetValue(food, type.ToString(), "0");
		AddElement(root, "horseEquipment");
		AddElement(root, "jockeyEquipment");
		XmlElement horseSlots = AddElement(root, "horseSlots");
		// Four horse slots and three jockey slots, each "00". UpdateSlot adds more "00" slots when
		// asked for a higher index.
		for (int i = 0; i < 4; i++)
			AddElement(horseSlots, "slot").InnerText = "00";
		XmlElement jockeySlots = AddElement(root, "jockeySlots");
		for (int i = 0; i < 3; i++)
			AddElement(jockeySlots, "slot").InnerText = "00";
		AddElement(root, "training");
		XmlElement stable = AddElement(root, "stable");
		// Chores 1 to 9 each get a count "N.0" and a start time "N.1". These keys start with a
		// digit, so they are not valid XML names, and Entry stores them as value elements with a
		// key attribute.
		for (int i = 1; i <= 9; i++)
		{
			SetValue(stable, i + ".0", "0");
			SetValue(stable, i + ".1", "0");
		}
		// The file is written directly rather than through Save, so a new file keeps updateCount
		// "0" and isSync "0" from the defaults.
		doc.Save(UserXMLPath());
	}

	static XmlDocument Load()
	{
		return LoadFile(UserXMLPath());
	}

	static XmlDocument LoadFile(string path)
	{
		XmlDocument doc = new XmlDocument();
		// With no resolver, the parser does not fetch external DTDs or entities named in the file.
		doc.XmlResolver = null;
		doc.Load(path);
		return doc;
	}

	/// <summary>
	/// Saves a change: unless only the cloud bookkeeping changed, the data is marked unsynced and
	/// its update count goes up.
	/// </summary>
	static void Save(XmlDocument doc, string userKey)
	{
		// Every write that is not a user write passes null, and IndexOf of null here is -1. Horse,
		// gear, food, activity and import changes therefore always mark the data unsynced.
		if (Array.IndexOf(syncKeys, userKey) < 0)
		{
			XmlElement user = (XmlElement)doc.DocumentElement.SelectSingleNode("user");
			SetValue(user, "isSync", "0");
			// A missing or non-numeric count parses as 0, so it restarts at 1. Otherwise "5"
			// becomes "6".
			SetValue(user, "updateCount", (ParseInt(GetValue(user, "updateCount")) + 1).ToString());
		}
		doc.Save(UserXMLPath());
	}

	#endregion

	#region xml helpers

	static XmlElement AddElement(XmlNode parent, string name)
	{
		// Appends at the end of parent, so horses, entries and items keep the order in which they
		// were added.
		XmlElement element = parent.OwnerDocument.CreateElement(name);
		parent.AppendChild(element);
		return element;
	}

	static XmlElement Section(XmlDocument doc, string name)
	{
		// Takes the first child of the root with this name, or appends an empty one. Readers get
		// an empty section instead of null, but a section created while only reading is never
		// saved.
		XmlElement section = (XmlElement)doc.DocumentElement.SelectSingleNode(name);
		return section ?? AddElement(doc.DocumentElement, name);
	}

	/// <summary>
	/// Key/value sections: user values and horse values are elements named by their key; food,
	/// training and stable entries are "value" elements with a key attribute.
	/// </summary>
	static XmlElement Entry(XmlElement parent, string key, bool create)
	{
		// A key becomes its own element name only when EncodeLocalName leaves it unchanged, i.e.
		// it is already a valid XML name. "coins" is stored as <coins>, while "1.0" or a key with
		// a space becomes <value key="1.0">.
		bool named = XmlConvert.EncodeLocalName(key) == key;
		foreach (XmlNode node in parent.ChildNodes)
		{
			XmlElement element = node as XmlElement;
			// The first match wins. Named keys compare element names and others compare the key
			// attribute, so the two kinds never match each other.
			if (element != null && (named ? element.Name == key : element.GetAttribute("key") == key))
				return element;
		}
		// A missing key gives null, which GetValue passes on and ParseInt reads as 0.
		if (!create)
			return null;
		XmlElement added = AddElement(parent, named ? key : "value");
		if (!named)
			added.SetAttribute("key", key);
		return added;
	}

	static string GetValue(XmlElement parent, string key)
	{
		XmlElement element = Entry(parent, key, false);
		return element == null ? null : element.InnerText;
	}

	static void SetValue(XmlElement parent, string key, string value)
	{
		Entry(parent, key, true).InnerText = value;
	}

	/// <summary>
	/// "int" adds the value to the number stored (none counts as 0); any other type sets it.
	/// Returns the value stored.
	/// </summary>
	static string WriteValue(XmlElement parent, string key, string value, string type)
	{
		// Example: a stored "2000" with type "int" and value "-150" gives "1850". A stored value
		// that is not a number counts as 0, but a non-numeric value argument makes int.Parse
		// throw.
		string result = type == "int" ? (ParseInt(GetValue(parent, key)) + int.Parse(value)).ToString() : value;
		SetValue(parent, key, result);
		return result;
	}

	static int ParseInt(string value)
	{
		int result;
		// Null, empty or non-numeric text reads as 0 instead of throwing.
		return int.TryParse(value, out result) ? result : 0;
	}

	static Dictionary<string, string> ReadValues(XmlElement parent)
	{
		Dictionary<string, string> values = new Dictionary<string, string>();
		// A missing section, such as a file with no user element, gives an empty dictionary.
		if (parent == null)
			return values;
		foreach (XmlNode node in parent.ChildNodes)
		{
			XmlElement element = node as XmlElement;
			if (element != null)
				values[element.HasAttribute("key") ? element.GetAttribute("key") : element.Name] = element.InnerText;
		}
		return values;
	}

	#endregion

	#region user values

	public static Dictionary<string, string> getUdata()
	{
		// Read fresh from disk on every call. The dictionary is a snapshot, and changing it writes
		// nothing.
		return ReadValues((XmlElement)Load().DocumentElement.SelectSingleNode("user"));
	}

	/// <summary>
	/// The user values of another copy of the data, such as the cloud's, at baseName.xml.
	/// </summary>
	public static Dictionary<string, string> getUdataBackupCloud(string baseName)
	{
		string path = GetOldDocumentsPath() + baseName + ".xml";
		// A missing copy gives an empty dictionary, whereas getUdata throws when UserData.xml is
		// missing.
		if (!File.Exists(path))
			return new Dictionary<string, string>();
		return ReadValues((XmlElement)LoadFile(path).DocumentElement.SelectSingleNode("user"));
	}

	public static string UpdateUsersData(string key, string value, string type)
	{
		XmlDocument doc = Load();
		// Section creates user if it is absent. The key is also passed to Save, which decides
		// whether the change counts as unsynced.
		string result = WriteValue(Section(doc, "user"), key, value, type);
		Save(doc, key);
		return result;
	}

	public static string getCurrentSystemtime()
	{
		// Local time in the current culture's format, so the text stored in the file depends on
		// the device's culture settings.
		return DateTime.Now.ToString();
	}

	public static string CurrentSystemtimeAddDays(int days)
	{
		return DateTime.Now.AddDays(days).ToString();
	}

	public static string generateRandomID()
	{
		// Random.Range with ints excludes the maximum, so this gives 0 to 99,999,999, padded to
		// eight digits, e.g. 4321 gives "00004321".
		return UnityEngine.Random.Range(0, 100000000).ToString("00000000");
	}

	#endregion

	#region horses

	static XmlElement FindHorse(XmlDocument doc, string name)
	{
		// Linear scan by the "name" value, and the first horse with that name wins.
		foreach (XmlNode node in Section(doc, "horses").ChildNodes)
			if (node is XmlElement && GetValue((XmlElement)node, "name") == name)
				return (XmlElement)node;
		return null;
	}

	/// <summary>
	/// One entry per horse, with its "name"; null when there is no data file.
	/// </summary>
	public static List<Dictionary<string, string>> getHorseList()
	{
		// Unlike the other readers, this one returns null rather than throwing or returning an
		// empty list when there is no usable file.
		if (CheckUserXMLExist() != 1)
			return null;
		List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
		foreach (XmlNode node in Section(Load(), "horses").ChildNodes)
			if (node is XmlElement)
				list.Add(new Dictionary<string, string> { { "name", GetValue((XmlElement)node, "name") } });
		return list;
	}

	/// <summary>
	/// The horse's values, flat: a stat saved under a tag and sub-tag reads as "tag_subTag".
	/// </summary>
	public static Dictionary<string, string> getHorseDetails(string name)
	{
		Dictionary<string, string> details = new Dictionary<string, string>();
		XmlElement horse = FindHorse(Load(), name);
		// An unknown name gives an empty dictionary.
		if (horse == null)
			return details;
		foreach (XmlNode node in horse.ChildNodes)
		{
			if (!(node is XmlElement))
				continue;
			// A child with element children (stat, TrainingStat, raceCompleted, bestTime) is
			// flattened, so stat/burst reads as "stat_burst". A leaf keeps its own name.
			if (node.SelectNodes("*").Count > 0)
				foreach (KeyValuePair<string, string> stat in ReadValues((XmlElement)node))
					details[node.Name + "_" + stat.Key] = stat.Value;
			else
				details[node.Name] = node.InnerText;
		}
		return details;
	}

	public static string UpdateHorseProfile(string horseName, string tag, string value, string type)
	{
		XmlDocument doc = Load();
		XmlElement horse = FindHorse(doc, horseName);
		// An unknown horse returns null and saves nothing, so updateCount does not change.
		if (horse == null)
			return null;
		// The tag is a direct child of the horse and is created if missing. With "int", raceWon
		// "3" plus "1" gives "4".
		string result = WriteValue(horse, tag, value, type);
		Save(doc, null);
		return result;
	}

	public static string UpdateHorseStat(string horseName, string tag, string subTag, string value, string type)
	{
		XmlDocument doc = Load();
		XmlElement horse = FindHorse(doc, horseName);
		if (horse == null)
			return null;
		// Entry creates the tag element if missing, and subTag is written inside it. For example
		// ("stat","burst","5","int") turns burst "40" into "45", later read back as "stat_burst".
		string result = WriteValue(Entry(horse, tag, true), subTag, value, type);
		Save(doc, null);
		return result;
	}

	public static void deleteHorseData(string name)
	{
		XmlDocument doc = Load();
		XmlElement horse = FindHorse(doc, name);
		// An unknown name removes nothing and saves nothing.
		if (horse == null)
			return;
		horse.ParentNode.RemoveChild(horse);
		Save(doc, null);
	}

	/// <summary>
	/// Saves a new foal. Returns "duplicate" when a horse of that name exists, else "success".
	/// </summary>
	public static string SaveBreedHorseToXML(Dictionary<string, string> details)
	{
		XmlDocument doc = Load();
		// details needs horseName, horseSkin, Hgender, horseBirthday and a child value for each
		// stat. A missing key throws KeyNotFoundException before anything is saved.
		if (FindHorse(doc, details["horseName"]) != null)
			return "duplicate";
		string now = getCurrentSystemtime();
		XmlElement horse = AddElement(Section(doc, "horses"), "horse");
		SetValue(horse, "name", details["horseName"]);
		SetValue(horse, "skin", details["horseSkin"]);
		SetValue(horse, "gender", details["Hgender"]);
		SetValue(horse, "birthday", details["horseBirthday"]);
		// The int Range excludes its maximum, so any of the nine foods can be picked.
		SetValue(horse, "faveFood", favouriteFoods[UnityEngine.Random.Range(0, favouriteFoods.Length)]);
		XmlElement stat = AddElement(horse, "stat");
		XmlElement trainingStat = AddElement(horse, "TrainingStat");
		foreach (string statName in statNames)
		{
			// For example "endurance" is read from "childEndurance". Training gains for every stat
			// start at "0".
			SetValue(stat, statName, details["child" + char.ToUpper(statName[0]) + statName.Substring(1)]);
			SetValue(trainingStat, statName, "0");
		}
		// Training, mood and hunger times all start at the moment of saving. Both meters start at
		// 100, and the class starts at E.
		string[,] values = {
			{ "lastTrainingUpdate", now }, { "lastRaceDT", "0" }, { "energyShotUsed", "false" },
			{ "raceParticipated", "0" }, { "raceWon", "0" }, { "racePlace", "0" }, { "raceShow", "0" },
			{ "horseClass", "E" }, { "lastRaceClass", "0" }, { "derbyCupQualified", "false" },
			{ "moodMeter", "100" }, { "moodLastUpdate", now }, { "hungerMeter", "100" }, { "hungerLastUpdate", now }
		};
		for (int i = 0; i < values.GetLength(0); i++)
			SetValue(horse, values[i, 0], values[i, 1]);
		XmlElement raceCompleted = AddElement(horse, "raceCompleted");
		XmlElement bestTime = AddElement(horse, "bestTime");
		// bestTime also has a Derby entry, which raceCompleted lacks.
		foreach (string raceClass in new string[] { "A", "B", "C", "D", "E" })
			SetValue(raceCompleted, raceClass, "false");
		foreach (string raceClass in new string[] { "Derby", "A", "B", "C", "D", "E" })
			SetValue(bestTime, raceClass, "0");
		Save(doc, null);
		return "success";
	}

	#endregion

	#region stock breeding horses

	static List<XmlElement> StockHorses(string gender)
	{
		List<XmlElement> horses = new List<XmlElement>();
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		// The asset is parsed again on every call. Resources.Load returns null for a missing
		// asset, and reading .text then throws.
		doc.LoadXml(((TextAsset)Resources.Load(stockHorsesPath)).text);
		// Horse elements at any depth are matched, and gender must equal the attribute text
		// exactly, case included.
		foreach (XmlNode node in doc.GetElementsByTagName("horse"))
			if (((XmlElement)node).GetAttribute("gender") == gender)
				horses.Add((XmlElement)node);
		return horses;
	}

	/// <summary>
	/// The stock breeding horses of a gender ("male" or "female"), each with its "id".
	/// </summary>
	public static List<Dictionary<string, string>> getParentHorseList(string gender)
	{
		List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
		foreach (XmlElement horse in StockHorses(gender))
			list.Add(new Dictionary<string, string> { { "id", horse.GetAttribute("id") } });
		return list;
	}

	/// <summary>
	/// A stock horse's name, skin and stats.
	/// </summary>
	public static Dictionary<string, string> GetHorseDataBreeding(int id, string gender)
	{
		Dictionary<string, string> details = new Dictionary<string, string>();
		foreach (XmlElement horse in StockHorses(gender))
			if (horse.GetAttribute("id") == id.ToString())
				foreach (XmlAttribute attribute in horse.Attributes)
					details[attribute.Name] = attribute.Value;
		return details;
	}

	#endregion

	#region food, activities

	public static int GetHorseFoodCount(string food)
	{
		// A food with no counter reads 0. The section created here in memory is not saved.
		return ParseInt(GetValue(Section(Load(), "food"), food));
	}

	public static void UpdateHorseFood(string food, int amount)
	{
		XmlDocument doc = Load();
		// The amount is signed, so -1 turns "3" into "2". The count is not clamped and can go
		// below zero.
		WriteValue(Section(doc, "food"), food, amount.ToString(), "int");
		Save(doc, null);
	}

	/// <summary>
	/// "0" when the training is available, else the time its cooldown started.
	/// </summary>
	public static string GetTrainingActivities(string id)
	{
		// An id that was never set reads "0", the same as an available training.
		return GetValue(Section(Load(), "training"), id) ?? "0";
	}

	public static void UpdateTrainingActivities(string id, string value)
	{
		XmlDocument doc = Load();
		// The value is replaced, not added.
		SetValue(Section(doc, "training"), id, value);
		Save(doc, null);
	}

	/// <summary>
	/// "N.0" is how often chore N was done, "N.1" is "0" or the time it was started.
	/// </summary>
	public static string GetStableActivities(string key)
	{
		// As with training, an unknown key reads "0".
		return GetValue(Section(Load(), "stable"), key) ?? "0";
	}

	public static void UpdateStableActivities(string key, string value)
	{
		XmlDocument doc = Load();
		// Keys such as "3.1" are kept in key attributes because they are not valid XML names.
		SetValue(Section(doc, "stable"), key, value);
		Save(doc, null);
	}

	#endregion

	#region gear

	static XmlElement FindItem(XmlDocument doc, string section, string type, int id)
	{
		foreach (XmlNode node in Section(doc, section).ChildNodes)
		{
			XmlElement item = node as XmlElement;
			// Ids are compared as text, so id 7 matches "7" but not "07".
			if (item != null && item.GetAttribute("type") == type && item.GetAttribute("id") == id.ToString())
				return item;
		}
		return null;
	}

	static void Purchase(string section, string type, int id)
	{
		XmlDocument doc = Load();
		// An item already owned is left as it is and nothing is saved, so buying it again does not
		// reset its durability.
		if (FindItem(doc, section, type, id) != null)
			return;
		XmlElement item = AddElement(Section(doc, section), "item");
		item.SetAttribute("type", type);
		item.SetAttribute("id", id.ToString());
		// New gear starts at 100, the top of the range UpdateDurability keeps.
		item.SetAttribute("durability", "100");
		Save(doc, null);
	}

	static List<Dictionary<string, string>> Purchased(string section, string type)
	{
		List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
		foreach (XmlNode node in Section(Load(), section).ChildNodes)
		{
			XmlElement item = node as XmlElement;
			if (item != null && item.GetAttribute("type") == type)
				list.Add(new Dictionary<string, string> { { "id", item.GetAttribute("id") }, { "durability", item.GetAttribute("durability") } });
		}
		return list;
	}

	static string Durability(string section, string type, int id)
	{
		XmlElement item = FindItem(Load(), section, type, id);
		// An unowned item reads "0", the same as worn-out gear.
		return item == null ? "0" : item.GetAttribute("durability");
	}

	static void UpdateDurability(string section, string type, int id, int amount)
	{
		XmlDocument doc = Load();
		XmlElement item = FindItem(doc, section, type, id);
		// An unowned item is left alone and nothing is saved.
		if (item == null)
			return;
		// Clamped to 0..100: 30 plus -45 gives 0, and 90 plus 20 gives 100. A missing or bad
		// attribute counts as 0 first.
		item.SetAttribute("durability", Mathf.Clamp(ParseInt(item.GetAttribute("durability")) + amount, 0, 100).ToString());
		Save(doc, null);
	}

	static Dictionary<string, string> Slots(string section)
	{
		Dictionary<string, string> slots = new Dictionary<string, string>();
		int i = 0;
		// Keys follow position, so the third slot element is "slot_2".
		foreach (XmlNode node in Section(Load(), section).SelectNodes("slot"))
			slots["slot_" + i++] = node.InnerText;
		return slots;
	}

	static string UpdateSlot(string section, string slot, string value)
	{
		XmlDocument doc = Load();
		XmlElement slots = Section(doc, section);
		// slot is a zero-based index as text, and int.Parse throws on anything else.
		int index = int.Parse(slot);
		// Pads with "00" slots until the index exists. Index 5 on the four horse slots adds two
		// slots, at 4 and 5.
		while (slots.SelectNodes("slot").Count <= index)
			AddElement(slots, "slot").InnerText = "00";
		slots.SelectNodes("slot")[index].InnerText = value;
		Save(doc, null);
		return "success";
	}

	/// <summary>Horse gear: horseshoe, saddle, rein and special.</summary>
	public static void PurchasedEqupment(string type, int id) { Purchase("horseEquipment", type, id); }
	public static List<Dictionary<string, string>> getPurchasedData(string type) { return Purchased("horseEquipment", type); }
	public static string getEquipmentDurability(string type, int id) { return Durability("horseEquipment", type, id); }
	public static void updateEquipmentDurability(string type, int id, int amount) { UpdateDurability("horseEquipment", type, id, amount); }
	/// <summary>
	/// A new file gives slot_0 to slot_3 here, and slot_0 to slot_2 for the jockey.
	/// </summary>
	public static Dictionary<string, string> getAllEqupmentSaved() { return Slots("horseSlots"); }
	public static string UpdateHorseEqupmentSlot(string slot, string value) { return UpdateSlot("horseSlots", slot, value); }

	/// <summary>Jockey gear: helmets, boots and whip.</summary>
	public static void PurchasedJockeyEqupment(string type, int id) { Purchase("jockeyEquipment", type, id); }
	public static List<Dictionary<string, string>> getJockeyPurchasedData(string type) { return Purchased("jockeyEquipment", type); }
	public static string getJockeyEquipmentDurability(string type, int id) { return Durability("jockeyEquipment", type, id); }
	public static void updateJockeyEquipmentDurability(string type, int id, int amount) { UpdateDurability("jockeyEquipment", type, id, amount); }
	public static Dictionary<string, string> getAllJockeyEqupmentSaved() { return Slots("jockeySlots"); }
	public static string UpdateJockeyEqupmentSlot(string slot, string value) { return UpdateSlot("jockeySlots", slot, value); }

	#endregion

	#region old profile

	/// <summary>
	/// Imports the old app's profile (profiles/profile.xml, in this file's layout): its horses,
	/// stock, gear, slots and activities replace ours, and its user values are taken, but for
	/// this installation's account and sync values. Returns "success" or "notexist".
	/// </summary>
	public static string migrateOldDataFiles()
	{
		return Import(GetOldDocumentsPath() + "profiles/profile.xml");
	}

	/// <summary>
	/// The same import from baseName.xml, such as the copy a server sends.
	/// </summary>
	public static string migrateOldDataFilesFromBackup(string baseName)
	{
		return Import(GetOldDocumentsPath() + baseName + ".xml");
	}

	static string Import(string path)
	{
		// A missing source changes nothing. The current UserData.xml must exist, since Load
		// follows.
		if (!File.Exists(path))
			return "notexist";
		XmlDocument old = LoadFile(path);
		XmlDocument doc = Load();
		foreach (XmlNode node in old.DocumentElement.ChildNodes)
		{
			if (!(node is XmlElement))
				continue;
			// User values merge key by key, so coins from the old file replace ours while playerID
			// and the sync values stay.
			if (node.Name == "user")
			{
				XmlElement user = Section(doc, "user");
				foreach (KeyValuePair<string, string> value in ReadValues((XmlElement)node))
					if (Array.IndexOf(accountKeys, value.Key) < 0)
						SetValue(user, value.Key, value.Value);
			}
			else
			{
				// Every other top-level section replaces our first one of that name as a whole, so
				// horses or gear held only locally are dropped. Sections the old file lacks are
				// kept.
				XmlNode current = doc.DocumentElement.SelectSingleNode(node.Name);
				// A deep copy is made, because nodes from another XmlDocument cannot be inserted
				// directly.
				XmlNode copy = doc.ImportNode(node, true);
				if (current != null)
					doc.DocumentElement.ReplaceChild(copy, current);
				else
					doc.DocumentElement.AppendChild(copy);
			}
		}
		// Saved with a null key, so the data is marked unsynced and this installation's own
		// updateCount rises by one.
		Save(doc, null);
		return "success";
	}

	#endregion
}
