using UnityEngine;

/// <summary>
/// One entrant's name, looks, stats and finish time.
/// </summary>
public class Racer
{
	public Texture horseTexture;

	public Texture jockeyTexture;

	public Texture saddleTexture;

	public RaceStats stats;

	public RacerController racerController;

	/// <summary>
	/// Filled in by RaceData.RacerFinished from the race timer.
	/// </summary>
	public float raceTime;

	public int playerID;

	public string horseName = string.Empty;

	public string playerName = string.Empty;

	public Racer(RacerController rc, string hName, string pName, Texture h, Texture jt, Texture st, RaceStats s, int pID)
	{
		this.horseName = hName;
		this.playerName = pName;
		this.horseTexture = h;
		this.jockeyTexture = jt;
		this.saddleTexture = st;
		this.stats = s;
		this.racerController = rc;
		this.playerID = pID;
	}

	/// <summary>
	/// Pre-race entry with no controller; the saddle texture is assigned later by slot.
	/// </summary>
	public Racer(string hName, string pName, Texture h, Texture jt, Texture st, RaceStats s, int pID)
	{
		this.horseName = hName;
		this.playerName = pName;
		this.horseTexture = h;
		this.jockeyTexture = jt;
		this.saddleTexture = st;
		this.stats = s;
		this.playerID = pID;
	}
}
