using UnityEngine;
using System;
using TNet;

public class LobbyConnectionManager : TNBehaviour {
	
	private string mName = "Guest";
	
	private string mAddress = "gameserver.example";
	private int serverTcpPort = 5127;
	public bool isOnline = false;
	private bool isConnecting = false;
	private bool isJoining = false;	
	
	private LobbyController lc;
	private int serverListSize = 0;
	public static TNObject tno;
	public static int startUdpPort;
	
	public static LobbyConnectionManager instance;
	public RoomDetails rd;
	
	public static string lobbyName;
	
	void Start () 
	{
		instance = null;
		startUdpPort = 0;
		lobbyName = string.Empty;		
		lobbyName = Application.loadedLevelName;
		instance = this;
		
		OnNetworkDisconnect();//Start with disconnection
		
		Init();
		InvokeRepeating("CheckScenes", 3f, 3f);
	}
	
	void CheckScenes () {
		string scene = Application.loadedLevelName;

		bool isMPScene = false;
		
		if(LobbyConstants.multiplayerScenes.Contains(scene)){
			isMPScene = true;
		}
		
		if(!isMPScene && GameObject.Find("NetworkManager") ==  null)
		{
			LobbyConstants.isGameError = false;
			LobbyConstants.isNetworkUnreachable = false;
			LobbyConstants.gameLogMsg = string.Empty;
			
			DisconnectServer();
			DestroyImmediate(gameObject);
			OnNetworkDisconnect();
		}
	}
	
	void Init () {
		#if (UNITY_IPHONE || UNITY_ANDROID)
		if (Application.isPlaying || !Application.isPlaying) {
			#else
			if (Application.isPlaying) {
				#endif
			
			LobbyConstants.sEnt = null;
			instance = this;
			tno = GetComponent<TNObject>();
			lc = GameObject.Find("01_LobbyController").GetComponent<LobbyController>();
			isJoining = false;
			isConnecting = false;
			serverListSize = 0;
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			startUdpPort = UnityEngine.Random.Range(10000, 50000);
			TNManager.SetTimeout(1800);
			TNManager.StartUDP(startUdpPort);
			InvokeRepeating("ConnectToServer", 0.5f, 3.0f);
			Invoke("GetServerList", 5.0f);
		}
	}
	
	public bool StartServer (string sName) {
		int tcpPort = UnityEngine.Random.Range(10000, 40000);
		TNUdpLobbyClient client = GetComponent<TNUdpLobbyClient>();
		int remotePort = (client != null) ? client.remotePort : 0;
		
		if(isOnline){
			isConnecting = TNServerInstance.Start(serverTcpPort, tcpPort, "server.dat", TNServerInstance.Type.Udp,
			TNet.Tools.ResolveEndPoint(mAddress, remotePort));
		}else{
			isConnecting = TNServerInstance.Start(serverTcpPort, tcpPort, "server.dat", remotePort);
		}

		TNServerInstance.serverName = sName;
		
		if (isConnecting) SetRoomDetails(sName);
		
		Invoke("CheckConnectionIdle", 30.0f);//30 secs
		return isConnecting;
	}
	
	void CheckConnectionIdle () {
		if (MultiplayerFinalResult.instance != null)
			return;
		
		if (!TNManager.isConnected){
			if(GameObject.Find("CreatingRaceDialogPrefab(Clone)") != null)
				Destroy(GameObject.Find("CreatingRaceDialogPrefab(Clone)").gameObject);
			else if(GameObject.Find("JoiningRaceDialogPrefab(Clone)") != null)
				Destroy(GameObject.Find("JoiningRaceDialogPrefab(Clone)").gameObject);
			OnNetworkDisconnect();
			lc.overlay.SetActiveRecursively(false);
			DSGlobals.ShowDialogBox(lc.popupParent, gameObject, string.Empty, "OK", "Warning", "Network Unavailable.");
		}
	}
	
	public void ConnectToServer () {
		if (TNManager.isConnected) {
			if (!Application.isPlaying || !isJoining){
				if(TNManager.isHosting && rd.password != string.Empty){
					if(rd == null)
						return;
					TNManager.JoinChannel(1, "LobbyRoom", true, rd.maxPlayers, rd.password);
				}
				else
					TNManager.JoinChannel(1, "LobbyRoom", true, rd.maxPlayers, rd.password);

				isJoining = true;
			}
			if (TNManager.isInChannel) {
				CancelInvoke("GetServerList");
			}
		} else {
			List<ServerList.Entry> list = TNLobbyClient.knownServers.list;
		
			for (int i = 0; i < list.size; ++i) {
				ServerList.Entry ent = list[i];
				
				if (isConnecting && TNServerInstance.serverName == ent.name) {
					isConnecting = false;
					TNManager.playerName = rd.roomName;
					TNManager.Connect(ent.externalAddress, ent.internalAddress);
				}
			}
		}
	}
	
	public void GetServerList () {
		if (!isJoining && lc != null) {			
			//Clean up listitems
			lc.CleanUpList();
			
			List<ServerList.Entry> list = TNLobbyClient.knownServers.list;
			float yPos = 60.0f;
			for (int i = 0; i < list.size; ++i) {
				ServerList.Entry ent = list[i];//server details
							
				if(lc != null && serverListSize != list.size && TNManager.playerName != ent.name && ent.playerCount > 0) {				
					if(lc.AddRoomItem(ent, yPos - 60))
						yPos = yPos - 60; 						
				}
			}
			
			lc = GameObject.Find("01_LobbyController").GetComponent<LobbyController>();
		}
	}
	
	void OnNetworkPlayerLeave(TNet.Player p) {
		if(TNManager.isHosting && GameObject.Find("_Server") != null){
			MultiplayerFinalResult.clientFinishCount++;
		}
	}
	
	void OnNetworkDisconnect () {
		if(GameObject.Find("_Server") != null && LobbyConstants.multiplayerScenes.Contains(Application.loadedLevelName)){
			instance = null;
			if(MultiplayerFinalResult.instance != null){
				if(!MultiplayerFinalResult.instance.IsGameOver())
					Invoke("DisconnectServer", 3.0f);
			}else{
				Invoke("DisconnectServer", 3.0f);
			}
		}
	}
	
	void OnNetworkError (string error) {
	}
	
	// A wrong password is refused by the room's channel: the player is told and may try again.
	void OnNetworkJoinChannel (bool success, string error) {
		if(!success && lc != null){
			isJoining = false;
			TNManager.Disconnect();
			DSGlobals.ShowDialogBox(lc.popupParent, lc.gameObject, string.Empty, "OK", string.Empty, "Invalid Password.");
			lc.ShowOverlay(false, rd.isPrivate);
		}
	}
	
	void OnNetworkPlayerRenamed (TNet.Player p, string previous) {
	}
	
	public void Connect(string playerName) {
		if(LobbyConstants.sEnt != null && !TNManager.isTryingToConnect && playerName != string.Empty)
		{
			SetRoomDetails(LobbyConstants.sEnt.name);
			if(rd != null)
			{
				if(rd.maxPlayers > LobbyConstants.sEnt.playerCount)
				{
					TNManager.playerName = playerName;
					
					lc.ShowOverlay(true, rd.isPrivate);
					if(!rd.isPrivate){
						TNManager.Connect(LobbyConstants.sEnt.externalAddress, LobbyConstants.sEnt.internalAddress);					
						DSGlobals.ShowJoiningMapDialogBox();
						Invoke("CheckConnectionIdle", 30.0f);//30sec
					}
				}
				else
				{	
					DSGlobals.ShowDialogBox(lc.popupParent, gameObject, string.Empty, "OK", "Warning", "Sorry, server is full.");
				}
			}
		}
	}
	
	/// <summary>
	/// The listed name carries no password: a private room keeps the one this device holds (the
	/// host's, or the one typed to join).
	/// </summary>
	private void SetRoomDetails(string listedName){
		string[] details = ScriptHelper.Split(listedName, LobbyConstants.separator);
		string password = (rd != null) ? rd.password : string.Empty;
		rd = new RoomDetails();
		if(details[3] == "0"){
			rd.roomName = details[0];
			rd.maxPlayers = ScriptHelper.GetInt(details[1]);
			rd.mapIndex = ScriptHelper.GetInt(details[2]);
		}else{
			rd.roomName = details[0];
			rd.maxPlayers = ScriptHelper.GetInt(details[1]);
			rd.mapIndex = ScriptHelper.GetInt(details[2]);
			rd.isPrivate = true;
			rd.password = password;
		}
	}
	
	private void DisconnectServer(){
		if(GameObject.Find("_Server") != null){
			TNServerInstance.Stop("server.dat");
			DestroyImmediate(GameObject.Find("_Server"));
			if(GameObject.Find("_Server") != null)
				DestroyImmediate(GameObject.Find("_Server"));
		}
	}
}
