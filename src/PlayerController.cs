/*
 * The player's racer. It exposes itself through a static instance cleared on disable, and it only
 * allows joystick steering after ConvergeStart when the side ray finds nothing. It also ranks
 * racers by finish time to fill the results screen.
 */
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
		// A blocked side, or a call before ConvergeStart, stops lateral motion instead of ignoring
		// the input.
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
		
		// Sorts in ascending order, so the shortest race time comes first.
		sortedRacers.Sort(delegate(Racer t1, Racer t2)
        {
        	return t1.raceTime.CompareTo(t2.raceTime);
    	});
		
		Racer player = null;
		for(int i = 0, count = RaceData.racers.Count; i < count; i++)
		{
			// The place is the 1-based index in the sorted list, so the fastest racer gets 1.
			int pos = sortedRacers.IndexOf(RaceData.racers[i]) + 1;
			string name = RaceData.racers[i].horseName;
			float time = RaceData.racers[i].raceTime;
			
			ResultsController.instance.AddData(name, pos, time);
			
			if (RaceData.racers[i].racerController is PlayerController)
				player = RaceData.racers[i];
			
		}
		
		// save race results if instance is a playercontroller, once every row is priced by the class raced in
		// parameters: position is place of horse in race, time is finish time of horse
		if (player != null)
			SelectedHorse.AfterRace(sortedRacers.IndexOf(player) + 1, player.raceTime);
		
		Debug.Log("AdMediator showing interstitial from race result");
		AdMediator.showInterstitial();
		ResultsController.instance.Show();
	}
	
	void OnDisable()
	{ 
		instance = null;
	}
}
