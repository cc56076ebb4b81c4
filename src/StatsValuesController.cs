using System;
using UnityEngine;

[Serializable]
public class StatValues
{
	public UIFilledTween starter;
	public UIFilledTween leader;
	public UIFilledTween closer;
	public UIFilledTween burst;
	public UIFilledTween endurance;
	public UIFilledTween competitor;
}

public class StatsValuesController : MonoBehaviour
{
	public StatValues statValues_Base;
	public StatValues statValues_Training;
	public StatValues statValues_Mood;
	public StatValues statValues_Health;
	public StatValues statValues_JockeyItems;
	public StatValues statValues_HorseItems;
	
	private void Start()
	{
		for(int iStatType = 0; iStatType < 6; iStatType++)
		{
			StatValues obj;

			switch(iStatType)
			{
			case 0: obj = statValues_Base;				break;
			case 1: obj = statValues_Training; 		break;
			case 2: obj = statValues_Mood;			break;
			case 3: obj = statValues_Health;   		break;
			case 4: obj = statValues_JockeyItems;		break;
			case 5: obj = statValues_HorseItems; 		break;
			default: obj = null;						break;
			} 
			
			obj.starter.Reset();
			obj.leader.Reset();
			obj.closer.Reset();
			obj.burst.Reset();
			obj.endurance.Reset();
			obj.competitor.Reset();
		}
	}

	public void UpdateStats()
	{
		HorseStats baseStats = SelectedHorse.GetBaseStats();
		HorseStats trainingStats = HorseStats.CombineStats(baseStats, SelectedHorse.GetTrainingStats());
		HorseStats moodStats = HorseStats.CombineStats(trainingStats, SelectedHorse.GetMoodStats());
		HorseStats healthStats = HorseStats.CombineStats(moodStats, SelectedHorse.GetHealthStats());
		HorseStats jockeyEquipStats = HorseStats.CombineStats(healthStats, SelectedHorse.GetJockeyEquipmentStats());
		HorseStats horseEquipStats = HorseStats.CombineStats(jockeyEquipStats, SelectedHorse.GetHorseEquipmentStats());

		for(int iStatType = 0; iStatType < 6; iStatType++)
		{
			HorseStats stats;
			StatValues obj;

			switch(iStatType)
			{
			case 0: 
				stats = baseStats;
				obj = statValues_Base;				
				break;

			case 1: 
				stats = trainingStats;
				obj = statValues_Training; 		
				break;

			case 2:
				stats = moodStats;		
				obj = statValues_Mood;			
				break;

			case 3:  
				stats = healthStats;  		
				obj = statValues_Health;   		
				break;

			case 4:
				stats = jockeyEquipStats;		
				obj = statValues_JockeyItems;		
				break;

			case 5: 
				stats = horseEquipStats;		
				obj = statValues_HorseItems; 		
				break;

			default: 
				stats = null;						
				obj = null;						
				break;
			} 
			
			obj.starter.Go((float)stats.starter / 100);
			obj.leader.Go((float)stats.leader / 100);
			obj.closer.Go((float)stats.closer / 100);
			obj.burst.Go((float)stats.burst / 100);
			obj.endurance.Go((float)stats.endurance / 100);
			obj.competitor.Go((float)stats.competitor / 100);
		}
	}
}
