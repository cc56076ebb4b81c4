/*
 * Static roster for the current race. AddRacer creates the list and a map from playerID to
 * controller when the list is missing. RacerFinished stamps each finisher with the race clock and,
 * once every racer has finished, asks PlayerController to show results 2 s later. ClearRacers
 * empties the list and the finish count but leaves the map in place.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RaceData
{
	public static List<Racer> racers = null;

	public static Dictionary<int, RacerController> racerControllerCache;

	public static int finishedRacers;

	public static Racer AddRacer(RacerController rc, string hName, string pName, Texture horseTex, Texture jockeyTex, Texture saddleTex, RaceStats stats, int playerID)
	{
		if (RaceData.racers == null)
		{
			RaceData.racers = new List<Racer>();
			RaceData.racerControllerCache = new Dictionary<int, RacerController>();
		}
		// A repeated playerID overwrites the map entry, yet both racers still go into the list.
		RaceData.racerControllerCache[playerID] = rc;
		Racer racer = new Racer(rc, hName, pName, horseTex, jockeyTex, saddleTex, stats, playerID);
		RaceData.racers.Add(racer);
		return racer;
	}

	public static void ClearRacers()
	{
		if (RaceData.racers != null)
		{
			RaceData.racers.Clear();
		}
		RaceData.racers = null;
		RaceData.finishedRacers = 0;
	}

	public static void RacerFinished(RacerController racer)
	{
		for (int i = 0; i < RaceData.racers.Count; i++)
		{
			if (racer == RaceData.racers[i].racerController)
			{
				// The time comes from the static race clock of RaceTimerController at the moment
				// of the call.
				RaceData.racers[i].raceTime = RaceTimerController.raceTime;
				RaceData.finishedRacers++;
			}
		}
		if (RaceData.finishedRacers >= RaceData.racers.Count)
		{
			PlayerController.instance.Invoke("SortTimeAndShowResult", 2f);
		}
	}

	public static int GetRacerIndex(RacerController racer)
	{
		for (int i = 0; i < RaceData.racers.Count; i++)
		{
			if (racer == RaceData.racers[i].racerController)
			{
				return i;
			}
		}
		return -1;
	}

	public static RacerController GetRacerController(int playerID)
	{
		// An ID that was never added makes the dictionary lookup throw.
		return RaceData.racerControllerCache[playerID];
	}
}
