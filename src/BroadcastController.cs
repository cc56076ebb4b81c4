/*
 * Samples every racer's path distance, lateral x position and speed at a fixed rate and sends
 * them, with the race clock, to all peers through the static TNObject held by GameNetworkManager.
 * StartBroadcast begins the repeating BroadcastRacerStatus call and StopBroadcast ends it. The
 * static instance is set in Start so that MultiplayerFinalResult can stop the broadcast once
 * results arrive. Each packet holds parallel arrays: index 0 is the local player and the rest
 * follow TNManager.players in order, and the receiving handler walks them by the same index.
 */
using UnityEngine;
using TNet;
using System.Collections.Generic;

public class BroadcastController : MonoBehaviour {

	public static BroadcastController instance;
	void Awake(){		
		instance = null;
	}
	// Use this for initialization
	void Start () {
		instance = this;
		
	}
	
	public void StartBroadcast(){		
		// The first call comes after 0.02 s, then one every 1/50 s, which is 50 samples a second.
		InvokeRepeating("BroadcastRacerStatus", 0.02f, 1/50.0f);
	}
	
	public void StopBroadcast(){
		instance = null;
		CancelInvoke("BroadcastRacerStatus");
	}
		
	void BroadcastRacerStatus(){
		
		// Sending stops once final results have arrived; the null check lets sampling run in a
		// scene that has no results component yet.
		if(MultiplayerFinalResult.instance!=null && MultiplayerFinalResult.instance.IsGameOver())
			return;
		
		// One slot per remote player plus one for the local player, so 3 remote players give
		// arrays of length 4.
		int playerCount = TNManager.players.size+1;		
		int[] playerID = new int[playerCount];
		float[] distanceCollect = new float[playerCount];
		float[] xposCollect = new float[playerCount];
		float[] speedCollect = new float[playerCount]; 
		
		playerID[0] = TNManager.playerID;		
		distanceCollect[0] = GetRacerDistance(RaceData.GetRacerController(TNManager.playerID));
		xposCollect[0] = GetRacerLateralPos(RaceData.GetRacerController(TNManager.playerID));		
		speedCollect[0] = GetSpeed(RaceData.GetRacerController(TNManager.playerID));		
		
		TNet.List<TNet.Player> players = TNManager.players;
		
		for(int i=1;i< playerCount;i++){						
			int currentPlayerID = players[i-1].id;			
			playerID[i] = currentPlayerID;
			distanceCollect[i] = GetRacerDistance(RaceData.GetRacerController(currentPlayerID));
			xposCollect[i] = GetRacerLateralPos(RaceData.GetRacerController(currentPlayerID));
			speedCollect[i] = GetSpeed(RaceData.GetRacerController(currentPlayerID));		
		}
		
		float currRaceTime = RaceTimerController.raceTime;
		// Either way the message uses ID 7, which the RFC(7) BroadcastRacerStatus handler in
		// GameNetworkManager receives.
		if(LobbyConnectionManager.instance.isOnline){
			GameNetworkManager.tno.Send(7, TNet.Target.All, playerID, distanceCollect, xposCollect, speedCollect, currRaceTime);			
		}else{
			GameNetworkManager.tno.SendQuickly(7, TNet.Target.All, playerID, distanceCollect, xposCollect, speedCollect, currRaceTime);			
		}
		
	}
	
	/// <summary>
	/// A racer that is neither a MultiplayerController nor an OtherMultiplayerController fails the
	/// cast and throws an InvalidCastException; the two helpers below behave the same way.
	/// </summary>
	float GetRacerDistance(RacerController rc){
		if(rc is MultiplayerController){
			MultiplayerController racer = (MultiplayerController)rc;
			return racer.pathFollower.distance;
			
		}else{
			OtherMultiplayerController racer = (OtherMultiplayerController)rc;
			return racer.pathFollower.distance;
		}
	}
	
	float GetRacerLateralPos(RacerController rc){
		if(rc is MultiplayerController){
			MultiplayerController racer = (MultiplayerController)rc;
			return racer.lateralMover.thisTransform.localPosition.x;
			
		}else{
			OtherMultiplayerController racer = (OtherMultiplayerController)rc;
			return racer.lateralMover.thisTransform.localPosition.x;
		}
	}
	
	float GetSpeed(RacerController rc){
		if(rc is MultiplayerController){
			MultiplayerController racer = (MultiplayerController)rc;
			return racer.pathFollower.speed;
			
		}else{
			OtherMultiplayerController racer = (OtherMultiplayerController)rc;
			return racer.pathFollower.speed;
		}
	}
}
