/*
 * Runs the networked side of a race: it receives remote calls that move racers sideways, count
 * ready players, start the race, resolve collisions and apply the host's periodic racer status,
 * and it watches the connection. Start caches the TNObject in the static tno so that other scripts
 * can send through it, then polls the network and error flags every 3 s. When every player has
 * reported ready, RFC 4 reaches all peers, and only the host then starts the BroadcastController,
 * whose packets land in BroadcastRacerStatus here. Failures are recorded with SetGameLogs and
 * usually end in a disconnect and a return to the lobby scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TNet;

public class GameNetworkManager : TNBehaviour {	
	
	public static TNObject tno;
	public MultiplayerRaceSequenceController mrc;
	BroadcastController broadcast;
	
	private int playerCompleteCount, playerSize;
	private int hostID;
	
	// Use this for initialization
	void Start () {
		tno = GetComponent<TNObject>();
		// Counts the local player plus every remote one; CheckPlayerCompleted waits for this many
		// ready calls.
		playerSize = TNManager.players.size+1;	
		broadcast = GetComponent<BroadcastController>();
		hostID = TNManager.hostID;		
		
		if(TNManager.isHosting){			
			TNServerInstance.MakePrivate();
		}		
		InvokeRepeating("CheckNetworkAvailability", 0.2f, 3f);
		InvokeRepeating("CheckGameError", 0.2f, 3f);
	}
	
	/// <summary>
	/// An unreachable flag is cleared, and this poll is cancelled before disconnecting; a lost
	/// connection during an unfinished race loads the lobby instead.
	/// </summary>
	void CheckNetworkAvailability(){
		if(LobbyConstants.isNetworkUnreachable == true){
			LobbyConstants.isNetworkUnreachable = false;
			SetGameLogs("Network Unreachable.");
			CancelInvoke("CheckNetworkAvailability");
			TNManager.Disconnect();
			
		}else if(TNManager.isConnected == false && !MultiplayerFinalResult.instance.IsGameOver()){
			SetGameLogs("Network Unreachable.");
			Application.LoadLevel(LobbyConnectionManager.lobbyName);
		}
	}
	
	void CheckGameError(){	
		
		if(LobbyConstants.isGameError == true && !MultiplayerFinalResult.instance.IsGameOver()){
			CancelInvoke("CheckGameError");				
			TNManager.Disconnect();
			Application.LoadLevel(LobbyConnectionManager.lobbyName);
		}
	}
	
	void OnDisable(){
		tno = null;
	}
	
	/// <summary>
	/// If the host leaves before game over, the session ends. Otherwise an empty room before game
	/// over returns to the lobby, and a hosting peer after game over stops its local server and
	/// destroys the _Server object.
	/// </summary>
	void OnNetworkPlayerLeave(Player p){
		if (hostID == p.id && !MultiplayerFinalResult.instance.IsGameOver()){
			SetGameLogs("Server terminated.");
			TNManager.Disconnect();
		}else if(hostID == p.id && TNManager.players.size > 0 && !MultiplayerFinalResult.instance.IsGameOver()){
			SetGameLogs("Server terminated.");
			TNManager.Disconnect();
		}else{			
			if(TNManager.players.size == 0 && !MultiplayerFinalResult.instance.IsGameOver()){
				
				SetGameLogs("All players disconnected.");
				TNManager.Disconnect();			
				Application.LoadLevel(LobbyConnectionManager.lobbyName);
			}else if(TNManager.isHosting && MultiplayerFinalResult.instance.IsGameOver()){							
					TNServerInstance.Stop("server.dat");				
					DestroyImmediate(GameObject.Find("_Server"));
					if(GameObject.Find("_Server") != null)
						DestroyImmediate(GameObject.Find("_Server"));											
			}else if(TNManager.players.size == 0){	
				
				SetGameLogs("All players disconnected.");
				TNManager.Disconnect();
				Application.LoadLevel(LobbyConnectionManager.lobbyName);	
			}			
			// This uses the same counter that CheckPlayerCompleted compares with playerSize, so a
			// player who leaves still counts toward the ready total.
			playerCompleteCount++;			
			Debug.LogWarning("Player " + p.name + " is disconnected.");
		}
	}
	
	void OnNetworkDisconnect(){
		if(!MultiplayerFinalResult.instance.IsGameOver() && !TNManager.isHosting){			
			SetGameLogs("Server terminated.");
			Application.LoadLevel(LobbyConnectionManager.lobbyName);
		}
	}
	
	void OnNetworkError(string error){	
		
	}
	
	[RFC((byte)RFC.Move)]
	void MoveRight(int playerID, float positionX){			  
		if(RaceData.GetRacerController(playerID) is MultiplayerController){
			MultiplayerController racer = (MultiplayerController)RaceData.GetRacerController(playerID);
			racer.MoveRight(positionX);
		}else{
			OtherMultiplayerController racer = (OtherMultiplayerController)RaceData.GetRacerController(playerID);
			racer.MoveRight(positionX);
		}
				
	}
	
	[RFC((byte)RFC.MoveReverse)]
	void MoveLeft(int playerID, float positionX){		
		if(RaceData.GetRacerController(playerID) is MultiplayerController){
			MultiplayerController racer = (MultiplayerController)RaceData.GetRacerController(playerID);
			racer.MoveLeft(positionX);
		}else{
			OtherMultiplayerController racer = (OtherMultiplayerController)RaceData.GetRacerController(playerID);
			racer.MoveLeft(positionX);
		}
	}
	
	[RFC((byte)RFC.Ready)]
	void CheckPlayerCompleted(int playerID){		
		playerCompleteCount++;		
		// This is an equality test: with playerSize 4, the fourth call sends RFC 4 to everyone,
		// and later calls send nothing more.
		if(playerCompleteCount == playerSize){			
			tno.Send(4, Target.All, TNManager.playerID);
		}
	}
	
	[RFC(4)]
	void InitStart(int playerID){
	
		mrc.InitStart();	
		
		// Only the host sends racer status, starting two seconds after the race begins.
		if(TNManager.isHosting){
			Invoke("StartBroadcasting", 2.0f);
		}
	}
	
	[RFC((byte)RFC.StopMove)]
	void StopLateral(int playerID){
		
		if(RaceData.GetRacerController(playerID) is MultiplayerController){
			MultiplayerController racer = (MultiplayerController)RaceData.GetRacerController(playerID);
			racer.StopLateral();
		}else{
			OtherMultiplayerController racer = (OtherMultiplayerController)RaceData.GetRacerController(playerID);
			racer.StopLateral();
		}
	}

	/// <summary>
	/// racerIDs needs at least two entries; the first racer handles its collision with the second.
	/// </summary>
	[RFC((byte)RFC.Collision)]
	void CollisionOnFront(int[] racerIDs){		
				
		RacerController home = RaceData.GetRacerController(racerIDs[0]);
		RacerController other = RaceData.GetRacerController(racerIDs[1]);
		
		home.CollisionOnFront(other);
		
	}
	
	[RFC(7)]
	void BroadcastRacerStatus(int[] idCollect, float[] dist, float[] xPos, float[] speedCollect, float raceTime){		
		
		// Status packets are ignored until ConvergeStart has been called on the local racer.
		if(!MultiplayerController.instance.GetConvergeStart())
			return;
		
		RaceTimerController.raceTime = raceTime;
		for(int i =0; i< idCollect.Length; i++){		
			if(RaceData.GetRacerController(idCollect[i]) is MultiplayerController){
				MultiplayerController mp = (MultiplayerController)RaceData.GetRacerController(idCollect[i]);										
				mp.pathFollower.speed = speedCollect[i];
				// A local lead of up to 0.2 is kept and any lag is snapped to the host's value.
				// With 10.0 received, a local 10.1 stays, while 10.3 or 9.9 becomes 10.0.
				if(	mp.pathFollower.distance - dist[i] > 0.2f ||
					mp.pathFollower.distance - dist[i] < 0)
					mp.pathFollower.distance = dist[i];
				// The host skips the lateral overwrite because these values came from its own
				// racers.
				if(!TNManager.isHosting){
					Transform tr = mp.lateralMover.thisTransform;
					tr.localPosition = new Vector3(xPos[i], tr.localPosition.y, tr.localPosition.z);							
				}
				
			}else if(RaceData.GetRacerController(idCollect[i]) is OtherMultiplayerController){
				OtherMultiplayerController mp = (OtherMultiplayerController)RaceData.GetRacerController(idCollect[i]);			
				mp.pathFollower.speed = speedCollect[i];
				
				if(	mp.pathFollower.distance - dist[i] > 0.2f ||
					mp.pathFollower.distance - dist[i] < 0)
					mp.pathFollower.distance = dist[i];										
				if(!TNManager.isHosting){						
					Transform tr = mp.lateralMover.thisTransform;
					tr.localPosition = new Vector3(xPos[i], tr.localPosition.y, tr.localPosition.z);
				}
				
			}
		}
	}
	
	[RFC(8)]
	void SetUdpPort(int port){
		LobbyConnectionManager.startUdpPort = port;
		// Stores the port, then triggers InitStart on all peers by sending RFC 4 with SendQuickly.
		tno.SendQuickly(4, Target.All, TNManager.playerID);
	}
	
	IEnumerator MyMethod(){
		
		yield return new WaitForSeconds(10);
		
		Debug.Log("After Waiting 2 Seconds");
	}
	
	void StartBroadcasting(){
		broadcast.StartBroadcast();
	}
	
	/// <summary>
	/// Sets the error flag that the CheckGameError poll acts on within three seconds, unless the
	/// race is already over.
	/// </summary>
	void SetGameLogs(string msg){
		LobbyConstants.isGameError = true;
		LobbyConstants.gameLogMsg = msg;
	}
	
}
