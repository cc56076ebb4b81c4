using UnityEngine;
using System.Collections.Generic;
using System;

public class PlayerController : RacerController
{
	private bool convergeStart = false;
	private float overtakeRightStartLane = 0;
	
	public static PlayerController instance;
	
	void Awake()
	{
		instance = this;
		base.Awake();
	}
	
	void Start()
	{
		base.Start();
	}
	
	void RaceStart()
	{
		StartRunning();
	}
	
	public void ConvergeStart()
	{
		convergeStart = true;
	}
	
	public void MoveLeft(float turnForce)
	{
		if (convergeStart && !RaycastLeft())
			MoveLeftControlled(turnForce);
		else
			StopLateral();
	}
	
	public void MoveRight(float turnForce)
	{
		if (convergeStart && !RaycastRight())
			MoveRightControlled(turnForce);
		else
			StopLateral();
	}
	
	public void StopLateral()
	{
		StopLateralMovement();
	}
	
	
	private void SortTimeAndShowResult()
	{
		List<Racer> sortedRacers = RaceData.racers;
		
		sortedRacers.Sort(delegate(Racer t1, Racer t2)
        {
        	return t1.raceTime.CompareTo(t2.raceTime);
    	});
		
		for(int i = 0, count = RaceData.racers.Count; i < count; i++)
		{
			int pos = sortedRacers.IndexOf(RaceData.racers[i]) + 1;
			string name = RaceData.racers[i].horseName;
			float time = RaceData.racers[i].raceTime;
			
			ResultsController.instance.AddData(name, pos, time);
			
			// save race results if instance is a playercontroller
			// parameters: position is place of horse in race, time is finish time of horse
			if (RaceData.racers[i].racerController is PlayerController)
				SelectedHorse.AfterRace(pos, time);
			
		}
		
		Debug.Log("AdMediator showing interstitial from race result");
		AdMediator.showInterstitial();
		ResultsController.instance.Show();
	}
	
	void OnDisable()
	{ 
		instance = null;
	}
}
