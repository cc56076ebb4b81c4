/*
 * Builds the career screen. Start fills three summary labels, then runs the CreateLogs coroutine
 * for the gold trophy. CreateLogs sets the trophy sprite and title, clears the grid, waits
 * briefly, then adds one log row per trophy record and has the UIGrid lay them out. Trophy records
 * come from DQCareer.getTrophyData as a flat string dictionary keyed "<index>_name" and
 * "<index>_time", so each record uses two keys. GetAllHorses and GetHorseByName fill a private
 * list of HorseCareerData built from DQData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CareerController : MonoBehaviour {

	public UILabel raceWon, racePlace, raceShow;
	public UILabel raceWonGUI;
	private List<HorseCareerData> horses;
	public UISprite selectedLogo;
	
	public UISprite spriteDisplay;
	public UILabel titleDisplay;
	public UILabel winDisplay;

	public Transform parentGrid;

	/// <summary>
	/// Rebuilds the list with one entry per record in DQData's horse list, looked up by each
	/// record's "name". When the list is empty, only an error is logged and horses keeps its
	/// earlier value.
	/// </summary>
	void GetAllHorses(){
		List<Dictionary<string,string>> horselist = DQData.getHorseList();
		if(horselist.Count > 0){
			horses = new List<HorseCareerData>();
			for(int i = 0; i < horselist.Count; i++){
				horses.Add(GetHorseByName(horselist[i]["name"]));
			}
		}else{
			Debug.LogError("You have no horse on your profile. Please breed a new one.");
		}
	}
	
	/// <summary>
	/// The stored skin must be an integer string or int.Parse throws. Any gender value other than
	/// exactly "Male" becomes FEMALE.
	/// </summary>
	private HorseCareerData GetHorseByName(string name){
		Dictionary<string,string> horseData = DQData.getHorseDetails(name);
		HorseCareerData data = new HorseCareerData();
		data.name = name;
		data.skin = int.Parse(horseData["skin"]);
		data.gender = horseData["gender"] == "Male" ? HorseDataGender.MALE : HorseDataGender.FEMALE;
		
		return data;
	}
	
	void Start(){
		// Only the first label gets the trophy count; the other two read the selected horse's data.
		raceWon.text = "Won: " + GetRaceWonCount().ToString();
		racePlace.text = "Place: " + GetRacePlaceCount();
		raceShow.text = "Show: " + GetRaceShowCount();

		// Only the gold trophy's records are listed on start, although UpdateTrophySprite also
		// handles silver, bronze, patch and badge keys.
		StartCoroutine(CreateLogs("goldtrophy"));
	}

	/// <summary>
	/// Each record takes two keys, a name and a time. For example, 3 wins give 6 keys and a count
	/// of 3, and an odd key count rounds down.
	/// </summary>
	int GetRaceWonCount(){
		Dictionary<string,string> trophies = DQCareer.getTrophyData("goldtrophy");
		return trophies.Count/2;
	}
	
	/// <summary>
	/// Place and show counts come from SelectedHorse, not from this controller's horse list.
	/// </summary>
	int GetRacePlaceCount(){
		return SelectedHorse.GetIntData("racePlace");
	}
	
	int GetRaceShowCount(){
		return SelectedHorse.GetIntData("raceShow");
	}

	void ClickGoldTrophy(){
		
	}
	
	void DisplayDetails(){
		
	}

	/// <summary>
	/// Record i is read from keys such as "0_name" and "0_time", in index order.
	/// </summary>
	IEnumerator CreateLogs( string trophy ){
		
		UpdateTrophySprite(trophy);
		raceWonGUI.text = GetRaceWonCount().ToString();
		
		Dictionary<string,string> goldRecords = DQCareer.getTrophyData(trophy);
		int totalRecords = goldRecords.Count/2;
		winDisplay.text = totalRecords.ToString();
		
		// These are parallel arrays, all indexed by record number.
		string[] name = new string[totalRecords];
		string[] time = new string[totalRecords];
		string[] gender = new string[totalRecords];
		string[] skin= new string[totalRecords];
		int[] horseWins= new int[totalRecords];
		
		//clear grid
		for(int k = 0; k < parentGrid.childCount; k++){
			// Destroy takes effect only at the end of the frame, so childCount and GetChild(k)
			// stay valid through the loop and every old row is removed.
			Destroy(parentGrid.GetChild(k).gameObject);
		}

		// The short wait lets the destroyed rows leave the grid before new rows are added and
		// Reposition lays out the children.
		yield return new WaitForSeconds(0.05f);

		for(int i = 0; i< totalRecords;i++){

			// A missing key leaves that entry null.
			goldRecords.TryGetValue(i+"_name", out name[i]);
			goldRecords.TryGetValue(i+"_time", out time[i]);

			// Skin and gender are read from the winner's current horse details, not from the
			// trophy record.
			Dictionary<string,string> horseData = DQData.getHorseDetails(name[i]);
			horseData.TryGetValue("skin", out skin[i]);
			horseData.TryGetValue("gender", out gender[i]);
			
			// The win count is always read from the gold trophy records, whatever trophy was
			// passed in.
			horseWins[i] = DQCareer.CountHorseTrophy(name[i],"goldtrophy");
			
			// The time string is split at its first space. Part 1 becomes the row's time and part
			// 0 its date, so every stored time must contain a space.
			Transform horseLogs = CreateHorseLogs(skin[i],name[i],gender[i],time[i].Split(" "[0])[1],time[i].Split(" "[0])[0]);
			// The row is reparented first, then its local scale and position are reset, so every
			// row starts at the grid origin before Reposition moves it.
			horseLogs.parent = parentGrid;
			horseLogs.localScale = new Vector3(1,1,1);
			horseLogs.localPosition = new Vector3(0,0,0);
		}
		// In NGUI, sorted makes the grid order children by name when Reposition lays them out.
		parentGrid.GetComponent<UIGrid>().sorted = true;
		parentGrid.GetComponent<UIGrid>().Reposition();
	}
	
	/// <summary>
	/// Maps a trophy or badge key to a sprite and a title. An unknown key leaves both unchanged.
	/// </summary>
	void UpdateTrophySprite(string spriteName){
		switch(spriteName){
			case "goldtrophy":
				spriteDisplay.spriteName = "trophy-gold";
				titleDisplay.text = "Gold Derby Trophy";
				break;
			case "silvertrophy":
				spriteDisplay.spriteName = "trophy-silver";
				titleDisplay.text = "Silver Derby Trophy";
				break;
			case "bronzetrophy":
				spriteDisplay.spriteName = "trophy-bronze";
				titleDisplay.text = "Bronze Derby Trophy";
				break;
			case "red":
				spriteDisplay.spriteName = "patch-red";
				titleDisplay.text = "Silver Derby Trophy";
				break;
			case "grey":
				spriteDisplay.spriteName = "patch-gray";
				titleDisplay.text = "Gold Derby Trophy";
				break;
			case "bluegreen":
				spriteDisplay.spriteName = "patch-bluegreen";
				titleDisplay.text = "Bronze Derby Trophy";
				break;
			case "blueBadge":
				spriteDisplay.spriteName = "ribbon-blue";
				titleDisplay.text = "Fastest Run Badge";
				break;
			case "greenBadge":
				spriteDisplay.spriteName = "ribbon-green";
				titleDisplay.text = "Won 4x in a Row Badge";
				break;
			case "orangeBadge":
				spriteDisplay.spriteName = "ribbon-orange";
				titleDisplay.text = "Won 2x in a Row Badge";
				break;
		}
	}
	
	/// <summary>
	/// Loads the prefab from Resources on each call. The values set here are only stored on
	/// HorseLogs; its Start copies them into the labels later.
	/// </summary>
	Transform CreateHorseLogs(string horsePic, string horseName, string gender, string horseTime, string dateRace) {
		var horselogs = Instantiate(Resources.Load("HorseLogsPrefab", typeof(GameObject))) as GameObject;
		
		HorseLogs logs = horselogs.GetComponent<HorseLogs>();
		logs.spriteName = horsePic;
		logs.horseName = horseName;
		logs.horseGender = gender;
		logs.horseTime = horseTime;
		logs.dateRace = dateRace;
		
		return logs.gameObject.transform;
	}
}
