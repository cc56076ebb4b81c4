/*
 * Creates every racer for the race scene in Awake. When a previous scene has left no preRaceData,
 * it makes random racers and a random player slot. For each slot from 1 to racersCount it spawns
 * the player or AI prefab, sets its lane, stats, track path and textures, and registers it with
 * RaceData. It then discards preRaceData so the next load starts over. Supplied preRaceData must
 * hold at least racersCount entries, and playerRacersIndex must then be set by the supplier.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RaceInitializer : MonoBehaviour
{
	public static int racersCount = 8;

	/// <summary>
	/// Counted from 1, matching the slot numbers k in Awake.
	/// </summary>
	public static int playerRacersIndex = 1;

	public static List<Racer> preRaceData;

	public Transform playerPrefab;

	public Transform aiPrefab;

	public MegaShape trackPath;

	private void Awake()
	{
		// Clears any roster left from an earlier race, so the new racers are not added after it.
		RaceData.ClearRacers();
		if (RaceInitializer.preRaceData == null)
		{
			// The integer upper bound is exclusive, so this yields 1 to racersCount.
			RaceInitializer.playerRacersIndex = UnityEngine.Random.Range(1, RaceInitializer.racersCount + 1);
			for (int i = 1; i <= RaceInitializer.racersCount; i++)
			{
				int[] randomStats = new int[6];
				for (int j = 0; j < randomStats.Length; j++)
				{
					// Gives values from 30 to 59.
					randomStats[j] = UnityEngine.Random.Range(30, 60);
				}
				string hName = "Horsey_" + i;
				string pName = "Player_" + i;
				// Horse textures are picked from 1 to 14. For jockeys the folder is 1 to 13 and
				// the file 1 to 10.
				Texture horseTex = Resources.Load("horse textures/" + UnityEngine.Random.Range(1, 15)) as Texture;
				Texture jockeyTex = Resources.Load("jockey textures/jock" + UnityEngine.Random.Range(1, 14) + "/" + UnityEngine.Random.Range(1, 11)) as Texture;
				RaceInitializer.AddPreRaceData(hName, pName, horseTex, jockeyTex, randomStats, 0);
			}
		}
		for (int k = 1; k <= RaceInitializer.racersCount; k++)
		{
			// Slot k reads entry k - 1, because the list is zero-based.
			string horseName = RaceInitializer.preRaceData[k - 1].horseName;
			string playerName = RaceInitializer.preRaceData[k - 1].playerName;
			Texture horseTexture = RaceInitializer.preRaceData[k - 1].horseTexture;
			Texture jockeyTexture = RaceInitializer.preRaceData[k - 1].jockeyTexture;
			RaceStats stats = RaceInitializer.preRaceData[k - 1].stats;
			int playerID = RaceInitializer.preRaceData[k - 1].playerID;
			string jockeyGender = "Male";
			Dictionary<string, string> udata = DQData.getUdata();
			// Falls back to "Male" when the stored data has no gender key.
			if (!udata.TryGetValue("jockeyGender", out jockeyGender))
			{
				jockeyGender = "Male";
			}
			Transform racerTransform;
			if (k == RaceInitializer.playerRacersIndex)
			{
				racerTransform = (UnityEngine.Object.Instantiate(this.playerPrefab, Vector3.zero, Quaternion.identity) as Transform);
				racerTransform.name = "Horse Player (" + k + ")";
			}
			else
			{
				racerTransform = (UnityEngine.Object.Instantiate(this.aiPrefab, Vector3.zero, Quaternion.identity) as Transform);
				racerTransform.name = "Horse AI (" + k + ")";
			}
			RacerController racerController = racerTransform.GetComponent<RacerController>();
			// The slot number also sets the racer's lane position.
			racerController.lateralMover.MoveToIndexPosition(k);
			racerController.SetStats(stats);
			racerController.pathFollower.Targets[0].shape = this.trackPath;
			// Each saddle texture is chosen by slot number, not by racer data.
			Texture saddle = Resources.Load("saddle texture/" + k) as Texture;
			RacerTexturer texturer = racerTransform.GetComponent<RacerTexturer>();
			texturer.jockeyTex = jockeyTexture;
			texturer.horseTex = horseTexture;
			texturer.saddleTex = saddle;
			if (k == RaceInitializer.playerRacersIndex)
			{
				texturer.jockeyMisc.enabled = jockeyGender != "Male";
			}
			else
			{
				// Range(-10, 10) yields -10 to 9, and 11 of those 20 values are ≤ 0, so about 55%
				// of AI jockeys get this extra part.
				texturer.jockeyMisc.enabled = UnityEngine.Random.Range(-10, 10) <= 0;
			}
			RaceData.AddRacer(racerController, horseName, playerName, horseTexture, jockeyTexture, saddle, stats, playerID);
		}
		RaceInitializer.ClearPreRaceData();
	}

	/// <summary>
	/// The array must hold at least six values, in the order RaceStats reads them. Pre-race entries
	/// have no controller and no saddle texture.
	/// </summary>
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
