/*
 * Spawns one horse per lane from the network player list when the scene loads, using the local
 * prefab for the local player and the other prefab for everyone else. Awake keys the players by
 * lane number in a hashtable and walks lanes from 1 upward, so racers are built and registered in
 * lane order. For each racer, InitRacer loads textures by index, appends a Racer entry to the
 * static preRaceData list and configures the controller and texturer. It also registers the racer
 * with RaceData and moves the horse model under a new object that follows the horse holder.
 * preRaceData is cleared once all racers are built.
 */
using UnityEngine;
using System.Collections;
using TNet;

public class MultiplayerRaceInitializer : MonoBehaviour 
{
	public Transform playerPrefab;
	public Transform otherPrefab;
	public MegaShape trackPath;
	public static int racersCount;
	
	public static System.Collections.Generic.List<Racer> preRaceData = null;

	void Awake()
	{
		racersCount = 0;
		RaceData.ClearRacers();
		// The count covers TNManager.players only; the local player is added to the table
		// separately just below.
		racersCount += TNManager.players.size;
		
		Transform horseClone;
		
		List<TNet.Player> players = TNManager.players;
		
		Hashtable playerHash = new Hashtable();
		
		int playerID = 0;
		int laneNumber = 1;
		int colorIndex = 1;
		int shirtIndex = 1;
		int skinIndex = 1;
		
		int gender = 1;
		
		int[] stats = new int[6];
		
		string horseName = string.Empty;
		string playerName = string.Empty;
		
		// Hashtable.Add throws on a duplicate key, so every lane number, the local player's
		// included, must be distinct.
		playerHash.Add(TNManager.player.laneNumber,TNManager.player);	
		for(int j = 0; j < racersCount;j ++)
		{
			playerHash.Add(players[j].laneNumber,players[j]);
		}
		
		// Lookups run from lane 1 up to the table size, so lanes must be numbered 1..N with no
		// gaps. For a missing key the indexer returns null and the as-cast leaves p null.
		for(int i = 1;i <= playerHash.Count; i++)
		{
			TNet.Player p = playerHash[i] as TNet.Player;
			// Matching on the id gives this machine's player the local prefab; every other player
			// gets the other prefab.
			if(TNManager.playerID == p.id)
			{
				playerID = TNManager.playerID;
				laneNumber = TNManager.player.laneNumber;
				colorIndex = TNManager.player.colorIndex;
				shirtIndex = TNManager.player.shirtIndex;
				skinIndex = TNManager.player.skinIndex;
				stats = TNManager.player.stats;
				
				horseName = TNManager.player.horseName;
				playerName = TNManager.player.name;
				
				gender = TNManager.player.gender;
				
				horseClone = Instantiate(playerPrefab,Vector3.zero, Quaternion.identity) as Transform;
			}
			else
			{
				playerID = p.id;
				laneNumber = p.laneNumber;
				colorIndex = p.colorIndex;
				shirtIndex= p.shirtIndex;
				skinIndex = p.skinIndex;
				stats =p.stats;
				
				horseName = p.horseName;
				playerName = p.name;
				
				gender = p.gender;
				
				horseClone = Instantiate(otherPrefab,Vector3.zero, Quaternion.identity) as Transform;
			}
			// i is the lane counter, and it also serves as the preRaceData position and the saddle
			// texture number.
			InitRacer(horseClone,playerID,i,skinIndex,shirtIndex,colorIndex,laneNumber,stats, playerName, horseName, gender);
		}
		
		ClearPreRaceData();
	}
	
	void OnDisable()
	{
		preRaceData = null;
	}
	
	private void InitRacer(Transform racer, 
		int playerID, 
		int i, 
		int skinIndex, int shirtIndex, 
		int colorIndex, 
		int laneNumber, 
		int[] stats, 
		string playerName, 
		string horseName,
		int gender)
	{
		// Resource paths are built from the indices; for example shirt 2 with colour 3 loads
		// "jockey textures/jock2/3". Resources.Load returns null when no asset matches.
		Texture horseSkinClone = Resources.Load("horse textures/"+ skinIndex) as Texture;
		Texture jockeyTextureClone = Resources.Load("jockey textures/jock"+shirtIndex+"/"+colorIndex) as Texture;
		
		AddPreRaceData(horseName, playerName, horseSkinClone, jockeyTextureClone, stats, playerID);
		
		// Reads back the entry that was just appended, at i-1. This lines up only because racers
		// are added in order 1, 2, 3… to a list that starts empty.
		string hName = preRaceData[i-1].horseName;
		string pName = preRaceData[i-1].playerName;
		Texture horseTex = preRaceData[i-1].horseTexture;
		Texture jockeyTex = preRaceData[i-1].jockeyTexture;
		RaceStats rStats = preRaceData[i-1].stats;
		int PID = preRaceData[i-1].playerID;
		
		racer.name = "horse_" + playerID;
		RacerController controller= racer.GetComponent<RacerController>();
		controller.lateralMover.MoveToIndexPosition(laneNumber);
		controller.SetStats(new RaceStats(stats));
		controller.pathFollower.Targets[0].shape = trackPath;
		
		Texture saddleTextureClone = Resources.Load("saddle texture/"+i) as Texture;
		RacerTexturer texturer = racer.GetComponent<RacerTexturer>();
		texturer.jockeyTex = jockeyTex;
		texturer.horseTex = horseTex;
		texturer.saddleTex = saddleTextureClone;
		// The extra jockey part is hidden for gender 1 and shown for any other value.
		texturer.jockeyMisc.enabled = gender == 1?false:true;
		
		RaceData.AddRacer(controller, hName, pName, horseTex, jockeyTex, saddleTextureClone, rStats, PID);
		
		
		
		// The controller's type decides which cast sets playerID; anything that is not a
		// MultiplayerController is treated as an OtherMultiplayerController.
		if(RaceData.GetRacerController(playerID) is MultiplayerController)
		{
			MultiplayerController p = (MultiplayerController)RaceData.GetRacerController(playerID);
			p.playerID = playerID;
		}
		else
		{
			OtherMultiplayerController p = (OtherMultiplayerController)RaceData.GetRacerController(playerID);
			p.playerID = playerID;
		}
		// This must run after racer.name is set, because the horse parts are found by the path
		// under "horse_<id>".
		AddInterpolationScript("horse_"+playerID);
	}
	
	public static Racer AddPreRaceData(
		string hName, 
		string pName, 
		Texture horseTex, 
		Texture jockeyTex,  
		int[] stats,
		int playerID)
	{
		// The list is created lazily, so the first call after ClearPreRaceData starts a fresh
		// list.
		if(preRaceData == null)
		{
			preRaceData = new System.Collections.Generic.List<Racer>();
		}
		// The saddle texture is left null here; InitRacer passes the saddle to RaceData
		// separately.
		Racer toBeAdded = new Racer(hName, pName, horseTex, jockeyTex, null, new RaceStats(stats), playerID);
		preRaceData.Add(toBeAdded);
		return toBeAdded;
	}
	
	public static void ClearPreRaceData()
	{
		preRaceData.Clear();
		preRaceData = null;
	}
	
	private void AddInterpolationScript(string name)
	{
		// The arrow is optional. The holder, jockey and smoke particle are dereferenced directly,
		// so they must exist under that name.
		GameObject horseModel = GameObject.Find(name+"/horse-holder/horse");
		Transform horseHolder = GameObject.Find(name+"/horse-holder").transform;
		Transform horseArrow = GameObject.Find(name + "/horse-holder/arrow")!=null?GameObject.Find(name + "/horse-holder/arrow").transform:null;
		Transform jockey = GameObject.Find(name+"/horse-holder/jockey").transform;
		Transform dust = GameObject.Find(name+"/horse-holder/smoke particle").transform;
		
		// The arrow, jockey and dust are moved under the model first so that they come along when
		// the model is reparented to the follow object.
		if(horseModel != null)
		{
			horseModel.name = "model_"+name;
			if(horseArrow != null)
			{
				horseArrow.parent = horseModel.transform;
			}
			jockey.parent = horseModel.transform;
			dust.parent = horseModel.transform;
			
			GameObject interpolationHolder = new GameObject(name+"_follow");
			horseModel.transform.parent = interpolationHolder.transform;
			
			horseModel.transform.localPosition = new Vector3(0,0,0);
			// The model sits at the follow object's origin, turned 180 degrees about y.
			horseModel.transform.localRotation = Quaternion.Euler(new Vector3(0,180,0));
			
			
			// The follow object is not a child of the racer; InterpolateRacer tracks the real
			// horse holder with a time of 1.5.
			InterpolateRacer interpolationScript = interpolationHolder.AddComponent<InterpolateRacer>();
			interpolationScript.target = horseHolder;
			interpolationScript.time = 1.5f;
		}
	}
}
