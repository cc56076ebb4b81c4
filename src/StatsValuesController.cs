/*
 * Shows six layers of a horse's stats as filled bars, with one StatValues group of six tweens per
 * layer. Start resets all 36 tweens. UpdateStats builds the layers cumulatively: base, then added
 * training, mood, health, jockey items and horse items. It then sends each group the values of its
 * layer.
 */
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
		// Indices 0 to 5 map to the six groups in field order. Every group and each of its tweens
		// must be assigned in the inspector, or Reset throws.
		for(int iStatType = 0; iStatType < 6; iStatType++)
		{
			StatValues statValue;

			switch(iStatType)
			{
			case 0: statValue = statValues_Base;				break;
			case 1: statValue = statValues_Training; 		break;
			case 2: statValue = statValues_Mood;			break;
			case 3: statValue = statValues_Health;   		break;
			case 4: statValue = statValues_JockeyItems;		break;
			case 5: statValue = statValues_HorseItems; 		break;
			default: statValue = null;						break;
			} 
			
			statValue.starter.Reset();
			statValue.leader.Reset();
			statValue.closer.Reset();
			statValue.burst.Reset();
			statValue.endurance.Reset();
			statValue.competitor.Reset();
		}
	}

	public void UpdateStats()
	{
		HorseStats baseStats = SelectedHorse.GetBaseStats();
		// Each layer combines the previous layer, not the base, with one more source. Later bars
		// therefore include every earlier source.
		HorseStats trainingStats = HorseStats.CombineStats(baseStats, SelectedHorse.GetTrainingStats());
		HorseStats moodStats = HorseStats.CombineStats(trainingStats, SelectedHorse.GetMoodStats());
		HorseStats healthStats = HorseStats.CombineStats(moodStats, SelectedHorse.GetHealthStats());
		HorseStats jockeyEquipStats = HorseStats.CombineStats(healthStats, SelectedHorse.GetJockeyEquipmentStats());
		HorseStats horseEquipStats = HorseStats.CombineStats(jockeyEquipStats, SelectedHorse.GetHorseEquipmentStats());

		for(int iStatType = 0; iStatType < 6; iStatType++)
		{
			HorseStats stats;
			StatValues statValue;

			switch(iStatType)
			{
			case 0: 
				stats = baseStats;
				statValue = statValues_Base;				
				break;

			case 1: 
				stats = trainingStats;
				statValue = statValues_Training; 		
				break;

			case 2:
				stats = moodStats;		
				statValue = statValues_Mood;			
				break;

			case 3:  
				stats = healthStats;  		
				statValue = statValues_Health;   		
				break;

			case 4:
				stats = jockeyEquipStats;		
				statValue = statValues_JockeyItems;		
				break;

			case 5: 
				stats = horseEquipStats;		
				statValue = statValues_HorseItems; 		
				break;

			default: 
				stats = null;						
				statValue = null;						
				break;
			} 
			
			// The float cast comes before the division. Integer division would turn a stat of 65
			// into 0 instead of 0.65.
			statValue.starter.Go((float)stats.starter / 100);
			statValue.leader.Go((float)stats.leader / 100);
			statValue.closer.Go((float)stats.closer / 100);
			statValue.burst.Go((float)stats.burst / 100);
			statValue.endurance.Go((float)stats.endurance / 100);
			statValue.competitor.Go((float)stats.competitor / 100);
		}
	}
}
