/*
 * Gathers candidate parents into two lists, males on the left and females on the right. Each list
 * takes the stock horses first and the player's own horses after them. The Get methods step
 * through each list with clamped indices and copy the current entry into the static leftParent or
 * rightParent, which BreedingNewHorseUIController reads at Start. Initialize must run before any
 * Get call. Player horses get their base stats combined with training stats that shrink with the
 * days since their last training.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BreedingParentSelector : MonoBehaviour {
	
	private List<BreedingData> leftBreedingData;
	private List<BreedingData> rightBreedingData;
	
	/// <summary>
	/// Start at 0, but the static parents stay unset until a Get method runs.
	/// </summary>
	private int leftBreedingDataIndex = 0;
	private int rightBreedingDataIndex = 0;
	
	public static BreedingData leftParent;
	public static BreedingData rightParent;
	
	private void AddToLeftBreedingData(string stable, string player, string horse, int horseTex, HorseStats _stats){
		BreedingData newBreedingData = new BreedingData(stable, player, horse, horseTex, _stats);
		
		AddBreedingData(newBreedingData, ref leftBreedingData);
	}
	
	private void AddToRightBreedingData(string stable, string player, string horse, int horseTex, HorseStats _stats){
		BreedingData newBreedingData = new BreedingData(stable, player, horse, horseTex, _stats);
		
		AddBreedingData(newBreedingData, ref rightBreedingData);
	}
	
	private void AddBreedingData(BreedingData data, ref List<BreedingData> dataList){
		dataList.Add(data);
	}
	
	/// <summary>
	/// On an empty list the clamp gives 0 or -1, and indexing then throws.
	/// </summary>
	private BreedingData CurrLeftData()
	{
		leftParent = leftBreedingData[leftBreedingDataIndex];
		return leftParent;
	}
	
	private BreedingData CurrRightData()
	{
		rightParent = rightBreedingData[rightBreedingDataIndex];
		return rightParent;
	}
	
	private void GetHorseByName (string name, string genderToLoad){
		Dictionary<string, string> horse = DQData.getHorseDetails(name);
		
		// Skips horses of the other gender, so each list gets only one gender of the player's
		// horses.
		if(horse["gender"] != genderToLoad) return;
		string hName = name;
		string hSkin = horse["skin"];
		string hOwner = string.Empty;
		// If stableName is absent, TryGetValue overwrites the empty default with null.
		DQData.getUdata().TryGetValue("stableName", out hOwner);
		
		HorseStats hStats = new HorseStats();
		hStats.starterStr = horse["stat_starter"];
		hStats.enduranceStr = horse["stat_endurance"];
		hStats.burstStr = horse["stat_burst"];
		hStats.leaderStr = horse["stat_leader"];
		hStats.closerStr = horse["stat_closer"];
		hStats.competitorStr = horse["stat_competitor"];
		hStats.ParseFromStringProperties();
		
		DateTime lastTrainedTime = DateTime.Parse(horse["lastTrainingUpdate"]);
		DateTime currentTime = DateTime.Now;
		
		TimeSpan timeDiff = currentTime.Subtract(lastTrainedTime);
		// Counts whole days, truncated, so 2.9 days gives 2, which DeductToAll then applies to the
		// training stats.
		int deductPerDay = (int)timeDiff.TotalDays;
		
		HorseStats trainedStats = new HorseStats();
		trainedStats.starterStr = horse["TrainingStat_starter"];
		trainedStats.enduranceStr = horse["TrainingStat_endurance"];
		trainedStats.burstStr = horse["TrainingStat_burst"];
		trainedStats.leaderStr = horse["TrainingStat_leader"];
		trainedStats.closerStr = horse["TrainingStat_closer"];
		trainedStats.competitorStr = horse["TrainingStat_competitor"];
		trainedStats.ParseFromStringProperties();
		
		trainedStats.DeductToAll(deductPerDay);
		
		// Females go right and any other gender value goes left; player horses carry the player
		// name, stock horses an empty one.
		if(horse["gender"] == "Female"){
			//right breeding data
			AddToRightBreedingData(hOwner, GameInitializer.playerName, hName, int.Parse(hSkin), HorseStats.CombineStats(hStats, trainedStats));
			
		}
		else{
			//left breeding data
			AddToLeftBreedingData(hOwner, GameInitializer.playerName, hName, int.Parse(hSkin), HorseStats.CombineStats(hStats, trainedStats));
		}
	}
	
	#region Initilizations
	/// <summary>
	/// Stock horses load before the player's own, so index 0 of each list is a stock horse when
	/// stock exists.
	/// </summary>
	public void Initialize(){
		
		ClearBreedingData();
		
		LoadLeftStockHorses();
		LoadRightStockHorses();
		LoadLeftUserHorses();
		LoadRightUserHorses();
	}
	
	#endregion
	#region Get Functions
	
	public BreedingData GetLeftPrevData(){
		// The index does not wrap: Prev at 0 stays at 0, and Next at the last entry stays there.
		leftBreedingDataIndex = Mathf.Clamp(leftBreedingDataIndex - 1, 0,leftBreedingData.Count - 1);
		return CurrLeftData();
	}
	
	public BreedingData GetLeftNextData(){
		leftBreedingDataIndex = Mathf.Clamp(leftBreedingDataIndex + 1, 0,leftBreedingData.Count - 1);
		return CurrLeftData();
	}

	public BreedingData GetRightPrevData(){
		rightBreedingDataIndex = Mathf.Clamp(rightBreedingDataIndex - 1, 0,rightBreedingData.Count - 1);
		return CurrRightData();
	}
	
	public BreedingData GetRightNextData(){
		rightBreedingDataIndex = Mathf.Clamp(rightBreedingDataIndex + 1, 0,rightBreedingData.Count - 1);
		return CurrRightData();
	}
	#endregion
			
	#region Management Functions
	
	/// <summary>
	/// Resets lists and indices but not the static parents, which keep the last selection.
	/// </summary>
	public void ClearBreedingData(){
		leftBreedingData = new List<BreedingData>();
		rightBreedingData = new List<BreedingData>();
		
		leftBreedingDataIndex = 0;
		rightBreedingDataIndex = 0;
	}
	
	public void LoadLeftStockHorses(){
		// Stock horses are requested with lowercase "male", while the player's horses are matched
		// against "Male".
		List<Dictionary<string,string>> horseLists = DQData.getParentHorseList("male");
		
		for(int i = 0; i < horseLists.Count; i++){
			Dictionary<string,string> horse = DQData.GetHorseDataBreeding(int.Parse(horseLists[i]["id"]), "male");
			HorseStats hStats = new HorseStats();
			
			string hName = string.Empty;
			string hSkin = "0";
			// Stock entries get this fixed stable name, which the UserHas checks test against.
			string hOwner = "Sweet Hollow Stables";
			
			hName = horse["name"];
			hSkin = horse["skin"];
			
			hStats.starterStr = horse["starter"];
			hStats.enduranceStr = horse["endurance"];
			hStats.burstStr = horse["burst"];
			hStats.leaderStr = horse["leader"];
			hStats.closerStr = horse["closer"];
			hStats.competitorStr = horse["competitor"];
			
			hStats.ParseFromStringProperties();
			
			AddToLeftBreedingData(hOwner, string.Empty, hName, int.Parse(hSkin), hStats);
		}
	}
	
	public void LoadRightStockHorses(){
		List<Dictionary<string,string>> horseLists = DQData.getParentHorseList("female");
		
		for(int i = 0; i < horseLists.Count; i++){
			Dictionary<string,string> horse = DQData.GetHorseDataBreeding(int.Parse(horseLists[i]["id"]), "female");
			HorseStats hStats = new HorseStats();
			
			string hName = string.Empty;
			string hSkin = "0";
			string hOwner = "Sweet Hollow Stables";
			
			hName = horse["name"];
			hSkin = horse["skin"];
			
			hStats.starterStr = horse["starter"];
			hStats.enduranceStr = horse["endurance"];
			hStats.burstStr = horse["burst"];
			hStats.leaderStr = horse["leader"];
			hStats.closerStr = horse["closer"];
			hStats.competitorStr = horse["competitor"];
			
			hStats.ParseFromStringProperties();
			
			AddToRightBreedingData(hOwner, string.Empty, hName, int.Parse(hSkin), hStats);
		}
	}
	
	public void LoadLeftUserHorses(){
		LoadUserHorses("Male");
	}
	
	public void LoadRightUserHorses(){
		LoadUserHorses("Female");
	}
	
	public void LoadUserHorses(string genderToLoad){
		List<Dictionary<string,string>> horseList = DQData.getHorseList();
		
		if(horseList != null && horseList.Count > 0){
			for(int i = 0; i < horseList.Count; i++){
				GetHorseByName(horseList[i]["name"], genderToLoad);
			}
		}
	}
	#endregion
	
	/// <summary>
	/// True when any left entry's stable name differs from the stock name, including a player horse
	/// whose stable name is null.
	/// </summary>
	public bool UserHasLeftHorse(){
		foreach(BreedingData bData in leftBreedingData){
			if(bData.stablename != "Sweet Hollow Stables"){
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Same test on the female list.
	/// </summary>
	public bool UserHasRightHorse(){
		foreach(BreedingData bData in rightBreedingData){
			if(bData.stablename != "Sweet Hollow Stables"){
				return true;
			}
		}
		return false;
	}
	
}
