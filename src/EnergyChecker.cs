/*
 * Tutorial condition that passes only when the selected horse is rested.
 */
using UnityEngine;
public class EnergyChecker : TutorialCondition
{
	public void CheckConditionResult()
	{
		SetConditionResult (CheckEnergy ());
	}
	
	public bool CheckEnergy ()
	{
		return SelectedHorse.IsHorseRested();
	}
}
