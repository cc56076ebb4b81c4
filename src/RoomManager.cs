/*
 * Runs a multiplayer room screen over TNet. A client sends its horse and jockey data to the host
 * with RFC 6. On that RFC, and whenever a player joins or leaves, the host assigns lanes with RFC
 * 4 and sends every player's appearance and stats with RFC 5. Ready and cancel go to everyone as
 * RFC 1 and 2. The host starts the map with RFC 3 and, after 120 seconds, ends the room with RFC
 * 7.
 */
using UnityEngine;
using TNet;
using System.Collections.Generic;

public class RoomManager : TNBehaviour
{
	public static RoomManager instance;
	
	private bool isReady = false;
	private bool isDisconnecting = false;
	private string mName = "Guest";
	private int hostID;

	/// <summary>
	/// Recomputed by UpdateList and checked by SetGame before the race may start.
	/// </summary>
	private bool isAllReady = true;
	
	public GameObject startButton, readyButton, cancelButton, chatBox;
	public PlayerItem[] playerItemList;
	public UILabel me;
	public Button_SceneLoader bsl;
	public GameObject popupParent;
	public UILabel playerCount;

	/// <summary>
	/// Cleared in Awake and assigned in Start, so sends through it only work after Start.
	/// </summary>
	public static TNObject playerTNO;
	
	public GameObject chatNotification;
	public UILabel chatValue;
	private int unreadMsgCount;
	
	private void Awake()
	{
		playerTNO = null;
		instance = this;
		
		// Runs in Awake so the local player's stats are filled before Start sends them.
		SetRacerData();
	}
	
	void OnDisable()
	{ 
		instance = null;
	}
	
	void Start()
	{
		isReady = false;
		isDisconnecting = false;
		unreadMsgCount = 0;
		
		me.text = (LobbyConnectionManager.instance != null) ? LobbyConstants.mapNames[LobbyConnectionManager.instance.rd.mapIndex] : "Map";
		playerTNO = GetComponent<TNObject>();
		
		bsl.sceneToLoad = (LobbyConnectionManager.instance != null) ? LobbyConnectionManager.lobbyName : "Lobby";
		
		CheckIfHosting();
		// Row 0 is kept for the local player, and all other rows start hidden.
		CleanList(1);
		
		Dictionary<string, string> data = DQData.getUdata();
		
		string shirtIndex = "1", colorIndex = "1", gender = "Male";
		// TryGetValue sets the out value to null on a miss, so each default must be set again.
		// int.Parse below throws if a stored value is not an integer.
		if (!data.TryGetValue("jockeyJacket", out shirtIndex)) shirtIndex = "1";
		if (!data.TryGetValue("jockeyColor", out colorIndex)) colorIndex = "1";
		if (!data.TryGetValue("jockeyGender", out gender)) gender = "Male";
		int genderInt = (gender == "Male") ? 1 : 0;
		
		
		// A client sends its id, skin, horse name, stats, jacket, color and gender to the host.
		// The host stores its own values directly.
		if (!TNManager.isHosting) {
			playerTNO.Send(6, Target.Host, new object[]{ TNManager.playerID, TNManager.player.skinIndex, TNManager.player.horseName, TNManager.player.stats, int.Parse(shirtIndex), int.Parse(colorIndex), genderInt});
		}
		else {
			TNManager.player.shirtIndex = int.Parse(shirtIndex);
			TNManager.player.colorIndex = int.Parse(colorIndex);
			TNManager.player.gender = genderInt;
		}
		
		playerCount.text = GetPlayerCount();
		
		hostID = TNManager.hostID;
		
		// After 120 seconds, if this peer is hosting, RFC 7 goes to all peers, the host included,
		// so everyone disconnects with a timeout message.
		Invoke("ServerTimeout", 120f);
	}
	
	void ServerTimeout()
	{
		if (TNManager.isHosting)
			playerTNO.Send(7, Target.All, new object[]{ TNManager.playerID});
	}

	void CheckIfHosting()
	{
		if (TNManager.isHosting) {
			ShowStartButton(true);
			ShowReadyButton(false);
			ShowCancelButton(false);
		}
		else {
			ShowStartButton(false);
			ShowReadyButton(true);
			ShowCancelButton(false);
		}
	}
	
	void CleanList(int startIndex)
	{
		for (int i = startIndex; i < playerItemList.Length; i++) {
			playerItemList[i].Hide(false);
		}
	}
	
	void ShowStartButton(bool isShow)
	{
		startButton.SetActiveRecursively(isShow);
	}
	
	void ShowReadyButton(bool isShow)
	{
		readyButton.SetActiveRecursively(isShow);
	}
	
	void ShowCancelButton(bool isShow)
	{
		cancelButton.SetActiveRecursively(isShow);
	}
	
	void UpdateList()
	{
		isAllReady = true;
		playerCount.text = GetPlayerCount();
		
		TNet.List<TNet.Player> players = TNManager.players;
		
		playerItemList[0].Hide(true);
		if (TNManager.isHosting) {
			TNManager.player.isReady = true;
			// The host row shows the room name, and a client row shows the player name.
			playerItemList[0].SetName(LobbyConnectionManager.instance.rd.roomName + " ( " + TNManager.player.horseName + " )");
		}
		else {
			playerItemList[0].SetName(TNManager.playerName + " ( " + TNManager.player.horseName + " )");
		}
		
		// stats holds burst, starter, competitor, leader, closer and endurance in that order. The
		// bars are ordered starter, leader, closer, burst, endurance, competitor, hence the
		// crossed indices.
		playerItemList[0].spb[3].SetValue(TNManager.player.stats[0]);
		playerItemList[0].spb[0].SetValue(TNManager.player.stats[1]);
		playerItemList[0].spb[5].SetValue(TNManager.player.stats[2]);
		playerItemList[0].spb[1].SetValue(TNManager.player.stats[3]);
		playerItemList[0].spb[2].SetValue(TNManager.player.stats[4]);
		playerItemList[0].spb[4].SetValue(TNManager.player.stats[5]);
		
		if (TNManager.player.isReady)
			playerItemList[0].Ready();
		else
			playerItemList[0].Cancel();
		
		if (players.size > 0) {
			// Remote player i - 1 goes to row i, so playerItemList must have more rows than there
			// are remote players.
			for (int i = 1; i <= players.size; i++) {
				if (players[i - 1] != null) {
					playerItemList[i].Hide(true);
					playerItemList[i].spb[3].SetValue(players[i-1].stats[0]);
					playerItemList[i].spb[0].SetValue(players[i-1].stats[1]);
					playerItemList[i].spb[5].SetValue(players[i-1].stats[2]);
					playerItemList[i].spb[1].SetValue(players[i-1].stats[3]);
					playerItemList[i].spb[2].SetValue(players[i-1].stats[4]);
					playerItemList[i].spb[4].SetValue(players[i-1].stats[5]);
					
					playerItemList[i].SetName(players[i - 1].name + " ( " + players[i-1].horseName + " )");
					// The host's row always shows ready and never clears isAllReady. The local row
					// never affects isAllReady either.
					if (TNManager.hostID == players[i-1].id)
						playerItemList[i].Ready();
					else if (players[i-1].isReady) {
						playerItemList[i].Ready();
					}
					else {
						isAllReady = false;
						playerItemList[i].Cancel();
					}
				}
			}
		}
		
		CleanList(players.size+1);
	}
	
	
	
	public void ShowChatBox()
	{
		unreadMsgCount = 0;
		chatValue.text = string.Empty + unreadMsgCount;
		
		// Moving z to -15 shows the chat and moving it to 1000 hides it. AddChatCount treats a z
		// of 900 or more as hidden and counts unread messages only then.
		chatBox.transform.localPosition = new Vector3(chatBox.transform.localPosition.x,chatBox.transform.localPosition.y,-15f);
	}
	
	public void CloseChat()
	{
		chatBox.transform.localPosition = new Vector3(chatBox.transform.localPosition.x,chatBox.transform.localPosition.y,1000f);
	}
	
	public void ShowChatNotification(bool isShow)
	{
	}
	
	public void AddChatCount()
	{
		if (chatBox.transform.localPosition.z >= 900f) {
			unreadMsgCount++;
			chatValue.text = unreadMsgCount + string.Empty;
		}
		
	}
	
	void OnNetworkJoinChannel(bool success, string error)
	{
		UpdateList();
	}

	void OnNetworkPlayerJoin (TNet.Player p)
	{
		// Broadcasts the current ready state again so the newcomer learns it.
		SetReady(isReady);
		
		
		if (TNManager.isHosting) {
			SetRaceData();
		}
	}

	void OnNetworkPlayerLeave (TNet.Player p)
	{
		// hostID was captured in Start, so when the host leaves, every client ends with an error
		// message.
		if (hostID == p.id) {
			LobbyConstants.isGameError = true;
			LobbyConstants.gameLogMsg = "Server terminated.";
			TNManager.Disconnect();
		}
		else if (TNManager.isHosting)
			SetRaceData();
		else UpdateList();
	}

	void OnNetworkLeaveChannel()
	{
	}

	void OnNetworkDisconnect()
	{
		// After this is set, SetReady and LeaveRoom send nothing.
		isDisconnecting = true;
		Application.LoadLevel(LobbyConnectionManager.lobbyName);
	}

	void Disconnect()
	{
		Application.LoadLevel(LobbyConnectionManager.lobbyName);
	}

	void OnNetworkPlayerRenamed (TNet.Player p, string previous)
	{
	}
	
	public void SetReady(bool ready)
	{
		if (!isDisconnecting)
		{
			isReady = ready;
			int pID = TNManager.playerID;
			
			TNObject tno = GetComponent<TNObject>();
			if (ready) {
				// The broadcast includes this peer, so its own isReady flag is set by MakeReady
				// rather than here.
				tno.Send(1, Target.All, new object[]{ pID});
				// Only clients swap between the Ready and Cancel buttons, because the host only
				// shows Start.
				if (pID != TNManager.hostID) {
					ShowReadyButton(false);
					ShowCancelButton(true);
				}
			}
			else {
				tno.Send(2, Target.All, new object[]{ pID});
				if (pID != TNManager.hostID) {
					ShowReadyButton(true);
					ShowCancelButton(false);
				}
			}
		}
	}
	
	public void LeaveRoom()
	{
		if (!isDisconnecting)
			TNManager.Disconnect();
	}
	
	void SetRaceData()
	{
		TNet.List<TNet.Player> players = TNManager.players;
		
		// The host always takes lane 1 and remote players take 2, 3 and so on in list order.
		// Example: two remote players get lanes 2 and 3.
		TNManager.player.laneNumber = 1;
		
		int[] laneData = new int[2];
		int laneNumber = 2;
		for(int i = 0; i < players.size; i++) {
			players[i].laneNumber = laneNumber;
			
			laneData[0] = players[i].id;
			laneData[1] = laneNumber;
			
			playerTNO.Send(4, Target.Others, new object[]{ laneData});
			laneNumber++;
		}
		
		laneData[0] = TNManager.playerID;
		laneData[1] = TNManager.player.laneNumber;
		
		playerTNO.Send(4, Target.Others, new object[]{ laneData});
		
		SendRaceData();
	}
	
	void SetRacerData()
	{
		HorseStats statsData = SelectedHorse.GetCombinedStats();
		TNManager.player.skinIndex = SelectedHorse.data.skin;
		TNManager.player.horseName = SelectedHorse.data.name;
		TNManager.player.stats[0] = statsData.burst;
		TNManager.player.stats[1] = statsData.starter;
		TNManager.player.stats[2] = statsData.competitor;
		TNManager.player.stats[3] = statsData.leader;
		TNManager.player.stats[4] = statsData.closer;
		TNManager.player.stats[5] = statsData.endurance;
	}
	
	void SendRaceData()
	{
		TNet.List<TNet.Player> players = TNManager.players;
		
		// The slots are shirt, color, skin and gender, and receivers read them in the same order
		// in AssignTextures.
		int[] appearance = new int[4];
		for(int i = 0; i < players.size; i++) {
			appearance[0] = players[i].shirtIndex;
			appearance[1] = players[i].colorIndex;
			appearance[2] = players[i].skinIndex;
			appearance[3] = players[i].gender;
			
			playerTNO.Send(5, Target.Others, new object[]{ players[i].id, appearance, players[i].stats, players[i].horseName});
		}
		
		appearance[0] = TNManager.player.shirtIndex;
		appearance[1] = TNManager.player.colorIndex;
		appearance[2] = TNManager.player.skinIndex;
		appearance[3] = TNManager.player.gender;
		
		playerTNO.Send(5, Target.Others, new object[]{ TNManager.playerID, appearance, TNManager.player.stats, TNManager.player.horseName});
		// The host does not send to itself, so it refreshes its own list here.
		UpdateList();
	}
	
	public void ForceLeaveRoom()
	{
		TNManager.LeaveChannel();
	}
	
	public void SetGame()
	{
		// Starting needs every remote player to be ready and at least one remote player in the
		// room.
		if (isAllReady && TNManager.players.size != 0) {
			playerTNO.Send(3, Target.All, new object[]{});
		}
		else {
			DSGlobals.ShowDialogBox(popupParent, gameObject, string.Empty, "OK", "Start Game", "Waiting for other players");
		}
	}
	
	string GetPlayerCount()
	{
		// players does not include this peer, hence the +1. Example: 2 remote players and a
		// maximum of 6 give "( 3 / 6 )".
		return "( " +(TNManager.players.size + 1) + " / " + LobbyConnectionManager.instance.rd.maxPlayers + " )";
	}
	
	#region rfc
	
	[RFC(1)]
	void MakeReady (int playerID)
	{
		TNet.Player p = TNManager.GetPlayer(playerID);
		p.isReady = true;
		
		UpdateList();
	}
	
	[RFC(2)]
	void CancelReady (int playerID)
	{
		TNet.Player p = TNManager.GetPlayer(playerID);
		p.isReady = false;
		
		UpdateList();
	}
	
	[RFC(3)]
	void StartGame()
	{
		if (LobbyConnectionManager.instance.rd != null)
			Application.LoadLevel(LobbyConstants.mapLevelNames[LobbyConnectionManager.instance.rd.mapIndex]);
	}
	
	[RFC(4)]
	void RaceData(int[] collection)
	{
		TNet.Player p = TNManager.GetPlayer(collection[0]);
		p.laneNumber = collection[1];
	}
	
	[RFC(5)]
	void AssignTextures(int playerID, int[] collection, int[] stats, string horseName)
	{
		// Data for this peer's own id is written to TNManager.player, and other ids are looked up.
		if (playerID == TNManager.playerID) {
			TNManager.player.shirtIndex = collection[0];
			TNManager.player.colorIndex = collection[1];
			TNManager.player.skinIndex = collection[2];
			TNManager.player.gender = collection[3];
			TNManager.player.stats = stats;
			TNManager.player.horseName = horseName;
		}
		else {
			TNet.Player p = TNManager.GetPlayer(playerID);
			p.shirtIndex = collection[0];
			p.colorIndex = collection[1];
			p.skinIndex = collection[2];
			p.gender = collection[3];
			p.stats = stats;
			p.horseName = horseName;
		}
		
		UpdateList();
	}
	
	[RFC(6)]
	void SetRaceData(int playerID, int skinIndex, string horseName, int[] stats, int jacket, int color, int gender)
	{
		TNet.Player p = TNManager.GetPlayer(playerID);
		p.skinIndex = skinIndex;
		p.horseName = horseName;
		p.stats = stats;
		p.colorIndex = color;
		p.shirtIndex = jacket;
		p.gender = gender;
		
		
		// Runs on the host, which then sends lanes and appearances again so every peer gets the
		// new player's data.
		SetRaceData();
	}
	
	[RFC(7)]
	void ServerTimeout(int playerID)
	{
		LobbyConstants.isGameError = true;
		LobbyConstants.gameLogMsg = "Connection timeout.";
		TNManager.Disconnect();
	}
	
	#endregion rfc
}
