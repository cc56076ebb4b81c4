using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the eight racers from preRaceData, or random ones when none was supplied, and spawns
/// their prefabs.
/// </summary>
public class RaceInitializer : MonoBehaviour
{
	public static int racersCount = 8;

	public static int playerRacersIndex = 1;

	public static List<Racer> preRaceData;

	public Transform playerPrefab;

	public Transform aiPrefab;

	public MegaShape trackPath;

	private void Awake()
	{
		RaceData.ClearRacers();
		if (RaceInitializer.preRaceData == null)
		{
			// Int Range excludes the max, giving a player slot from 1 to 8.
			RaceInitializer.playerRacersIndex = UnityEngine.Random.Range(1, RaceInitializer.racersCount + 1);
			for (int i = 1; i <= RaceInitializer.racersCount; i++)
			{
				int[] array = new int[6];
				for (int j = 0; j < array.Length; j++)
				{
					// Each stat lies in 30..59.
					array[j] = UnityEngine.Random.Range(30, 60);
				}
				string hName = "Horsey_" + i;
				string pName = "Player_" + i;
				// Picks horse texture 1..14 and jockey folder 1..13 with variant 1..10.
				Texture horseTex = Resources.Load("horse textures/" + UnityEngine.Random.Range(1, 15)) as Texture;
				Texture jockeyTex = Resources.Load(string.Concat(new object[]
				{
					"jockey textures/jock",
					UnityEngine.Random.Range(1, 14),
					"/",
					UnityEngine.Random.Range(1, 11)
				})) as Texture;
				RaceInitializer.AddPreRaceData(hName, pName, horseTex, jockeyTex, array, 0);
			}
		}
		// Reads preRaceData by slot, so it must hold at least racersCount entries.
		for (int k = 1; k <= RaceInitializer.racersCount; k++)
		{
			string hName2 = RaceInitializer.preRaceData[k - 1].horseName;
			string pName2 = RaceInitializer.preRaceData[k - 1].playerName;
			Texture horseTexture = RaceInitializer.preRaceData[k - 1].horseTexture;
			Texture jockeyTexture = RaceInitializer.preRaceData[k - 1].jockeyTexture;
			RaceStats stats = RaceInitializer.preRaceData[k - 1].stats;
			int playerID = RaceInitializer.preRaceData[k - 1].playerID;
			string b = "Male";
			Dictionary<string, string> udata = DQData.getUdata();
			if (!udata.TryGetValue("jockeyGender", out b))
			{
				b = "Male";
			}
			Transform transform;
			if (k == RaceInitializer.playerRacersIndex)
			{
				transform = (UnityEngine.Object.Instantiate(this.playerPrefab, Vector3.zero, Quaternion.identity) as Transform);
				transform.name = "Horse Player (" + k + ")";
			}
			else
			{
				transform = (UnityEngine.Object.Instantiate(this.aiPrefab, Vector3.zero, Quaternion.identity) as Transform);
				transform.name = "Horse AI (" + k + ")";
			}
			RacerController component = transform.GetComponent<RacerController>();
			// Slot k sets both the lane and the saddle texture number.
			component.lateralMover.MoveToIndexPosition(k);
			component.SetStats(stats);
			component.pathFollower.Targets[0].shape = this.trackPath;
			Texture saddle = Resources.Load("saddle texture/" + k) as Texture;
			RacerTexturer component2 = transform.GetComponent<RacerTexturer>();
			component2.jockeyTex = jockeyTexture;
			component2.horseTex = horseTexture;
			component2.saddleTex = saddle;
			if (k == RaceInitializer.playerRacersIndex)
			{
				// For the player, jockeyMisc is turned on unless the stored jockeyGender is
				// "Male"; a missing key counts as Male.
				component2.jockeyMisc.enabled = ((!(b == "Male")) ? true : false);
			}
			else
			{
				// AI racers get it enabled for rolls -10..0, 11 of 20 values.
				component2.jockeyMisc.enabled = ((UnityEngine.Random.Range(-10, 10) <= 0) ? true : false);
			}
			RaceData.AddRacer(component, hName2, pName2, horseTexture, jockeyTexture, saddle, stats, playerID);
		}
		// Consumed here so the next race starts random unless new data is supplied.
		RaceInitializer.ClearPreRaceData();
	}

	public static Racer AddPreRaceData(string hName, string pName, Texture horseTex, Texture jockeyTex, int[] stats, int playerID)
	{
		if (RaceInitializer.preRaceData == null)
		{
			RaceInitializer.preRaceData = new List<Racer>();
		}
		Racer racer = new Racer(hName, pName, horseTex, jockeyTex, null, new RaceStats(stats), playerID);
		RaceInitializer.preRaceData.Add(racer);
		return racer;
	}

	public static Racer AddPreRaceData(string hName, string pName, Texture horseTex, Texture jockeyTex, RaceStats stats, int playerID)
	{
		if (RaceInitializer.preRaceData == null)
		{
			RaceInitializer.preRaceData = new List<Racer>();
		}
		Racer racer = new Racer(hName, pName, horseTex, jockeyTex, null, stats, playerID);
		RaceInitializer.preRaceData.Add(racer);
		return racer;
	}

	public static void ClearPreRaceData()
	{
		if (RaceInitializer.preRaceData != null)
		{
			RaceInitializer.preRaceData.Clear();
		}
		RaceInitializer.preRaceData = null;
	}
}
