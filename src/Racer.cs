/*
 * One racer's data: names, textures, stats, ID, optional controller and finish time.
 */
using UnityEngine;

public class Racer
{
	public Texture horseTexture;

	public Texture jockeyTexture;

	public Texture saddleTexture;

	public RaceStats stats;

	public RacerController racerController;

	public float raceTime;

	public int playerID;

	public string horseName = string.Empty;

	public string playerName = string.Empty;

	public Racer(RacerController racerController, string hName, string pName, Texture horseTex, Texture jockeyTex, Texture saddleTex, RaceStats stats, int playerID)
	{
		this.horseName = hName;
		this.playerName = pName;
		this.horseTexture = horseTex;
		this.jockeyTexture = jockeyTex;
		this.saddleTexture = saddleTex;
		this.stats = stats;
		this.racerController = racerController;
		this.playerID = playerID;
	}

	/// <summary>
	/// Used for pre-race entries. It leaves racerController null and raceTime 0;
	/// RaceData.RacerFinished fills in raceTime later.
	/// </summary>
	public Racer(string hName, string pName, Texture horseTex, Texture jockeyTex, Texture saddleTex, RaceStats stats, int playerID)
	{
		this.horseName = hName;
		this.playerName = pName;
		this.horseTexture = horseTex;
		this.jockeyTexture = jockeyTex;
		this.saddleTexture = saddleTex;
		this.stats = stats;
		this.playerID = playerID;
	}
}
