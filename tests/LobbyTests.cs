using System.Linq;
using TNet;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// Multiplayer: the lobby, rooms and the waiting room. The other players are played by the
/// TNet stand-in (TNManager.Join, TNObject.Receive).
public class LobbyTests : GameTest
{
	public LobbyTests()
	{
		TNManager.Reset();
		LobbyConstants.isGameError = false;
		DQData.createUserXML();
		Breed("Comet");
		Select("Comet");
	}

	static LobbyController Lobby()
	{
		Load("Lobby");
		BootScene.RegisterDialogs();
		Host.Prefab("JoinRaceDialog/CreatingRaceDialogPrefab").AddComponent<LobbyDialog>();
		Host.Prefab("JoinRaceDialog/JoiningRaceDialogPrefab").AddComponent<LobbyDialog>();
		GameObject manager = Host.Prefab("LobbyConnectionManager");
		manager.AddComponent<TNObject>();
		manager.AddComponent<TNUdpLobbyClient>();
		manager.AddComponent<LobbyConnectionManager>();
		GameObject item = Host.Prefab("RoomItem");
		Wire(item.AddComponent<RoomItem>());
		GameObject root = Root();
		LobbyController lobby = Make<LobbyController>("01_LobbyController", root);
		lobby.lcmPrefab = manager;
		lobby.roomItemPrefab = item;
		lobby.roomNameUI1 = Make<UIInputSaved>("RoomName1", root);
		lobby.roomNameUI2 = Make<UIInputSaved>("RoomName2", root);
		Wire(lobby, "lcm");
		Child<UIDraggablePanel>(lobby.transform, "Maps");
		lobby.mapCheck = Child<Transform>(lobby.transform, "Maps/Grid/Check");
		root.SetActive(true);
		Host.Step();
		return lobby;
	}

	static RoomManager Room()
	{
		GameObject root = Root();
		RoomManager room = Make<RoomManager>("RoomManager", root);
		room.gameObject.AddComponent<TNObject>();
		room.playerItemList = new PlayerItem[8];
		for (int i = 0; i < 8; i++)
		{
			room.playerItemList[i] = Wire(Make<PlayerItem>("Player" + i, root));
			room.playerItemList[i].spb = new StatProgressBar[6];
			for (int j = 0; j < 6; j++)
				room.playerItemList[i].spb[j] = Wire(Child<StatProgressBar>(room.playerItemList[i].transform, "Stat" + j));
		}
		Wire(room);
		root.SetActive(true);
		Host.Step();
		return room;
	}

	/// The host creates a room; the lobby connects to its server and joins its channel.
	static LobbyController CreateRoom(bool isPrivate)
	{
		LobbyController lobby = Lobby();
		lobby.roomNameUI2.text = "Derby Night";
		if (isPrivate)
		{
			lobby.SetPrivate(false);
			lobby.SetPassword1("oats");
			lobby.SetPassword2("oats");
		}
		lobby.SetMaxPlayer(true);
		lobby.CreateRoom();
		Host.Run(4f);
		return lobby;
	}

	[Fact]
	public void TheLobbyListsFiltersAndSelectsRooms()
	{
		LobbyController lobby = Lobby();
		TNServerInstance.Start(5127, 20000, "server.dat", 0);
		TNServerInstance.serverName = "Night Race~4~2~0";
		TNLobbyClient.knownServers.list[0].playerCount = 1;
		lobby.UpdateList();
		RoomItem room = lobby.serverListHolder.GetComponentInChildren<RoomItem>();
		Assert.Equal("Night Race", room.roomName.text);
		Assert.Equal("( Royal Baron )", room.mapName.text);
		Assert.Equal("( 1 / 4 )", room.capacity.text);
		Assert.False(room.lockIcon.enabled);

		lobby.FilterServerName("Morning");
		Assert.Null(lobby.serverListHolder.GetComponentInChildren<RoomItem>());
		lobby.FilterServerName("Night");
		room = lobby.serverListHolder.GetComponentInChildren<RoomItem>();
		LobbyControls tap = room.gameObject.AddComponent<LobbyControls>();
		tap.isServerList = true;
		tap.OnClick();
		Assert.Same(room, LobbyConstants.selectedRI);
		Assert.Equal("Night Race~4~2~0", LobbyConstants.sEnt.name);
	}

	[Fact]
	public void AHostedRoomFillsAndStartsWhenEveryoneIsReady()
	{
		LobbyController lobby = CreateRoom(false);
		Assert.True(TNManager.isConnected);
		Assert.True(TNManager.isHosting);
		Assert.Equal("LobbyRoom", Application.loadedLevelName);
		Assert.Equal("Derby Night", LobbyConnectionManager.instance.rd.roomName);
		Assert.Equal(3, LobbyConnectionManager.instance.rd.maxPlayers);

		RoomManager room = Room();
		Assert.True(room.startButton.activeSelf);
		Assert.Equal("( 1 / 3 )", room.playerCount.text);
		Player rival = TNManager.Join("Rival");
		Assert.Equal(2, rival.laneNumber);
		// The rival's room sends its horse to the host.
		room.GetComponent<TNObject>().Receive(6, rival.id, 4, "Blaze", new[] { 30, 31, 32, 33, 34, 35 }, 2, 5, 1);
		Assert.Equal("Rival ( Blaze )", room.playerItemList[1].playername.text);
		Assert.Equal("not-ready-icon", room.playerItemList[1].statusIcon.spriteName);

		room.SetGame();
		Assert.Equal("Waiting for other players", Object.FindObjectOfType<DialogBox>().message);
		Answer("TapYes");
		room.GetComponent<TNObject>().Receive(1, rival.id);
		Assert.Equal("ready-icon", room.playerItemList[1].statusIcon.spriteName);
		room.SetGame();
		Host.Step();
		Assert.Equal("m-betty-lamar", Application.loadedLevelName);
	}

	[Fact]
	public void APlayerJoinsAPublicRoomAndAPrivateOneOnlyWithItsPassword()
	{
		LobbyController lobby = Lobby();
		TNServerInstance.Start(5127, 20000, "server.dat", 0);
		TNServerInstance.serverName = "Locked~2~0~1~oats";
		Player host = TNManager.Join("Owner");
		TNLobbyClient.knownServers.list[0].playerCount = 1;
		lobby.UpdateList();
		LobbyConstants.sEnt = TNLobbyClient.knownServers.list[0];
		lobby.roomNameUI1.text = "Guest";
		lobby.Connect();
		Assert.True(lobby.ep.activeSelf);
		lobby.CheckPassword("hay");
		Assert.Equal("Invalid Password.", Object.FindObjectOfType<DialogBox>().message);
		Assert.False(TNManager.isConnected);
		lobby.CheckPassword("oats");
		Host.Run(4f);
		Assert.True(TNManager.isInChannel);
		Assert.False(TNManager.isHosting);
		Assert.Equal("LobbyRoom", Application.loadedLevelName);

		// In the room the guest readies and cancels; the host leaving ends the room.
		RoomManager room = Room();
		Assert.True(room.readyButton.activeSelf);
		room.SetReady(true);
		Assert.True(room.cancelButton.activeSelf);
		Assert.True(TNManager.player.isReady);
		room.SetReady(false);
		Assert.False(TNManager.player.isReady);
		TNManager.Leave(host);
		Host.Step();
		Assert.Equal("Server terminated.", LobbyConstants.gameLogMsg);
		Assert.Equal("Lobby", Application.loadedLevelName);
	}
}
