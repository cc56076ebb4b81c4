/*
 * Tests multiplayer over TNet: the lobby's room list and filter, hosting a room and joining one
 * with or without a password, the waiting room's lanes, readiness and start, and the networked
 * race through to its payout. Other players join and leave through TNManager.Join and Leave and
 * send through TNObject.Receive, message number first, while the tests check this device's own
 * messages in TNObject.sent. The scenes follow one another: Lobby builds the lobby, Room the
 * waiting room once "LobbyRoom" is loaded, and NetworkRace the race scene once the start loads
 * "m-betty-lamar".
 */
using System.Linq;
using System.Net;
using System.Reflection;
using TNet;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// Multiplayer: the lobby, rooms and the waiting room. The other players are played by the
/// TNet stand-in (TNManager.Join, TNObject.Receive).
public class LobbyTests : GameTest
{
	/// <summary>
	/// TNManager and isGameError are static and are reset so no connection or error from another
	/// test carries over; Comet is bred and selected as this player's horse.
	/// </summary>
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
		// Tests come back to "Lobby" by scene change and then call this to build it, so the level
		// is loaded only when it is not current.
		if (Application.loadedLevelName != "Lobby")
			Load("Lobby");
		BootScene.RegisterDialogs();
		Host.Prefab("JoinRaceDialog/CreatingRaceDialogPrefab").AddComponent<LobbyDialog>();
		Host.Prefab("JoinRaceDialog/JoiningRaceDialogPrefab").AddComponent<LobbyDialog>();
		// The connection manager prefab gets a TNObject and the lobby client before the manager
		// itself.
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

	/// <summary>
	/// A waiting room with eight player items of six stat bars each, activated and stepped once.
	/// </summary>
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

	/// Another player's room, listed in the lobby and picked there, with the guest's name typed.
	static Player OthersRoom(LobbyController lobby, string details, string password = null)
	{
		// A server entry at loopback port 5127 named by details is listed; its owner joins with
		// the password, the count is set to 1, the list is refreshed, the entry is picked as sEnt
		// and the guest's name is typed.
		IPEndPoint address = new IPEndPoint(IPAddress.Loopback, 5127);
		TNLobbyClient.knownServers.list.Add(new ServerList.Entry { name = details, externalAddress = address, internalAddress = address });
		Player owner = TNManager.Join("Owner", password);
		TNLobbyClient.knownServers.list[0].playerCount = 1;
		lobby.UpdateList();
		LobbyConstants.sEnt = TNLobbyClient.knownServers.list[0];
		lobby.roomNameUI1.text = "Guest";
		return owner;
	}

	/// The host creates a room; the lobby connects to its server and joins its channel. Another
	/// player's room may be listed, the list refreshing while this one is set up.
	static LobbyController CreateRoom(bool isPrivate, bool anotherRoomListed = false)
	{
		// Names the room, sets "oats" as both passwords when private and SetMaxPlayer(true), which
		// the later assert reads as 3 players; four seconds let the lobby connect and join.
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
		if (anotherRoomListed)
		{
			TNLobbyClient.knownServers.list.Add(new ServerList.Entry { name = "Night Race~8~2~0", playerCount = 1 });
			lobby.UpdateList();
		}
		Host.Run(4f);
		return lobby;
	}

	[Fact]
	public void TheLobbyListsFiltersAndSelectsRooms()
	{
		LobbyController lobby = Lobby();
		// A server started on 5127 named "Night Race~4~2~0" is listed as "Night Race" on "( Royal
		// Baron )" with one player of four and no lock.
		TNServerInstance.Start(5127, 20000, "server.dat", 0);
		TNServerInstance.serverName = "Night Race~4~2~0";
		TNLobbyClient.knownServers.list[0].playerCount = 1;
		lobby.UpdateList();
		RoomItem room = lobby.serverListHolder.GetComponentInChildren<RoomItem>();
		Assert.Equal("Night Race", room.roomName.text);
		Assert.Equal("( Royal Baron )", room.mapName.text);
		Assert.Equal("( 1 / 4 )", room.capacity.text);
		Assert.False(room.lockIcon.enabled);

		// Filtering by "Morning" hides the room, "Night" shows it again.
		lobby.FilterServerName("Morning");
		Assert.Null(lobby.serverListHolder.GetComponentInChildren<RoomItem>());
		lobby.FilterServerName("Night");
		room = lobby.serverListHolder.GetComponentInChildren<RoomItem>();
		// A LobbyControls on the item, marked as server list, picks the item and its entry on
		// click.
		LobbyControls tap = room.gameObject.AddComponent<LobbyControls>();
		tap.isServerList = true;
		tap.OnClick();
		Assert.Same(room, LobbyConstants.selectedRI);
		Assert.Equal("Night Race~4~2~0", LobbyConstants.sEnt.name);
	}

	[Fact]
	public void AHostedRoomFillsAndStartsWhenEveryoneIsReady()
	{
		LobbyController lobby = CreateRoom(true, true);
		Assert.True(TNManager.isConnected);
		Assert.True(TNManager.isHosting);
		Assert.Equal("LobbyRoom", Application.loadedLevelName);
		// The listed name tells the room is private but not its password.
		Assert.Equal("Derby Night~3~0~1", TNServerInstance.serverName);
		// The other listed room leaves this one's details alone.
		Assert.Equal("Derby Night", LobbyConnectionManager.instance.rd.roomName);
		Assert.Equal("Derby Night", TNManager.playerName);
		Assert.Equal(3, LobbyConnectionManager.instance.rd.maxPlayers);

		RoomManager room = Room();
		Assert.True(room.startButton.activeSelf);
		Assert.Equal("( 1 / 3 )", room.playerCount.text);
		// A guest who leaves the waiting room frees its lane: the host renumbers the others.
		Player passer = TNManager.Join("Passer");
		Player rival = TNManager.Join("Rival");
		Assert.Equal(3, rival.laneNumber);
		TNManager.Leave(passer);
		Assert.Equal(2, rival.laneNumber);
		Assert.Equal("( 2 / 3 )", room.playerCount.text);
		// The rival's room sends its horse to the host.
		room.GetComponent<TNObject>().Receive(6, rival.id, 4, "Blaze", new[] { 30, 31, 32, 33, 34, 35 }, 2, 5, 1);
		Assert.Equal("Rival ( Blaze )", room.playerItemList[1].playername.text);
		Assert.Equal("not-ready-icon", room.playerItemList[1].statusIcon.spriteName);

		// Before the rival is ready SetGame only shows a waiting dialog; after the rival's message
		// 1 marks it ready, SetGame loads the race with Comet and Blaze in that order.
		room.SetGame();
		Assert.Equal("Waiting for other players", Object.FindObjectOfType<DialogBox>().message);
		Answer("TapYes");
		room.GetComponent<TNObject>().Receive(1, rival.id);
		Assert.Equal("ready-icon", room.playerItemList[1].statusIcon.spriteName);
		room.SetGame();
		Host.Step();
		Assert.Equal("m-betty-lamar", Application.loadedLevelName);
		NetworkRace();
		Assert.Equal(new[] { "Comet", "Blaze" }, RaceData.racers.Select(r => r.horseName));
	}

	[Fact]
	public void APlayerJoinsAPublicRoomAndAPrivateOneOnlyWithItsPassword()
	{
		LobbyController lobby = Lobby();
		Player host = OthersRoom(lobby, "Locked~2~0~1", "oats");
		Assert.True(lobby.serverListHolder.GetComponentInChildren<RoomItem>().lockIcon.enabled);
		lobby.Connect();
		// Connect opens the password entry ep before any password is checked.
		Assert.True(lobby.ep.activeSelf);
		// The room's channel refuses a wrong password.
		lobby.CheckPassword("hay");
		Host.Run(4f);
		Assert.Equal("Invalid Password.", Object.FindObjectOfType<DialogBox>().message);
		Assert.False(TNManager.isConnected);
		lobby.Connect();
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
		// The host leaving sets "Server terminated." and returns to "Lobby".
		TNManager.Leave(host);
		Host.Step();
		Assert.Equal("Server terminated.", LobbyConstants.gameLogMsg);
		Assert.Equal("Lobby", Application.loadedLevelName);
	}

	/// <summary>
	/// The track of the latest NetworkRace, stepped by the race tests.
	/// </summary>
	Track track;

	/// The networked race's scene ("m-betty-lamar"): the field from the room, the network
	/// manager, cameras, intro, sequence, results and the race buttons.
	GameObject NetworkRace()
	{
		MakeCounters();
		Transform player = RaceTests.RacerPrefab("Racers/Local", typeof(MultiplayerController), true);
		Transform other = RaceTests.RacerPrefab("Racers/Other", typeof(OtherMultiplayerController), true);
		GameObject root = Root();
		// A track 50 long with its markers; the path is raised to height 2, the height the rival's
		// follow model is later checked against.
		track = new Track(root, 50f, ("Pre-Finish Line", 0.01f), ("Finish Line", 0.02f), ("Converge Start", 2f),
			("Stats Start (Leader)", 8f), ("Stats Start (Closer)", 30f), ("Pre-Finish Line", 45f), ("Finish Line", 50f));
		track.path.transform.position = new Vector3(0f, 2f, 0f);
		MultiplayerRaceInitializer field = Make<MultiplayerRaceInitializer>("Field", root);
		field.playerPrefab = player;
		field.otherPrefab = other;
		field.trackPath = track.path;
		GameObject network = new GameObject("NetworkManager");
		network.transform.parent = root.transform;
		network.AddComponent<TNObject>();
		network.AddComponent<BroadcastController>();
		GameNetworkManager manager = network.AddComponent<GameNetworkManager>();

		RaceTests.CamerasAndIntro<MultiplayerRaceCameraController, MultiplayerRaceIntroController>(root);
		MultiplayerRaceSequenceController sequence = Make<MultiplayerRaceSequenceController>("Sequence", root);
		sequence.gameObject.AddComponent<TNObject>();
		Wire(sequence);
		sequence.raceUITween = Child<TweenAlpha>(sequence, "RaceUI");
		sequence.finishLineFlash = Child<TweenAlpha>(sequence, "Flash");
		// The race timer is disabled, leaving the steps to the test.
		sequence.timerController.enabled = false;
		manager.mrc = sequence;
		Make<TimeScaleController>("TimeScale", root);
		RaceTests.ResultsPanel(root);
		Make<TNObject>("FinalResult", root).gameObject.AddComponent<MultiplayerFinalResult>();
		MultiplayerWhipButtonController whip = Make<TNObject>("Whip", root).gameObject.AddComponent<MultiplayerWhipButtonController>();
		Wire(whip).zeroWhipTween = Child<TweenScale>(whip, "ZeroWhip");
		Make<TNObject>("SlowDown", root).gameObject.AddComponent<MultiplayerSlowDownButton>();
		Make<MultiplayerLateralJoystick>("Joystick", root);
		Wire(Make<MultiplayerRacePlaceController>("Place", root));
		Wire(Make<MultiplayerRaceProgress>("Progress", root), "pathFollower").trackPath = track.path;
		Make<MultiplayerSkipIntro>("SkipIntro", root);
		root.SetActive(true);
		Host.Step();
		return root;
	}

	/// The host's room with a ready rival, then the race scene the start loads.
	Player ToTheRace()
	{
		// A public room is hosted; the rival joins, sends its horse (message 6) and ready (message
		// 1), SetGame starts and the race scene is built.
		CreateRoom(false);
		RoomManager room = Room();
		Player rival = TNManager.Join("Rival");
		room.GetComponent<TNObject>().Receive(6, rival.id, 4, "Blaze", new[] { 30, 31, 32, 33, 34, 35 }, 2, 5, 1);
		room.GetComponent<TNObject>().Receive(1, rival.id);
		room.SetGame();
		Host.Step();
		NetworkRace();
		return rival;
	}

	[Fact]
	public void TheNetworkedRaceStartsTogetherAndPaysEachPlaceOnce()
	{
		Player rival = ToTheRace();
		Assert.Equal(2, RaceData.racers.Count);
		Assert.Equal("Blaze", RaceData.racers.Single(r => r.racerController is OtherMultiplayerController).horseName);

		// The intro is skipped; the host waits for the rival's ready call before the countdown.
		GameObject.Find("SkipIntro").SendMessage("OnClick");
		Host.Run(9f);
		// Nine seconds after skipping the intro the race has not started, as the host waits for
		// the rival's RFC.Ready; eight seconds after it, it has.
		Assert.False(MultiplayerRaceSequenceController.raceStarter);
		GameNetworkManager.tno.Receive((byte)RFC.Ready, rival.id);
		Host.Run(8f);
		Assert.True(MultiplayerRaceSequenceController.raceStarter);

		// Steering, whip and slow-down go to every player; the host broadcasts the positions.
		for (int i = 0; i < 40; i++) track.Step();
		MultiplayerController me = MultiplayerController.instance;
		GameObject.Find("Whip").SendMessage("OnClick");
		GameObject.Find("SlowDown").SendMessage("OnClick");
		// The whip is sent as message 8 to Target.All, slowing down as RFC.SlowDown, and the whip
		// label shows whipCount minus one.
		Assert.Contains(GameObject.Find("Whip").GetComponent<TNObject>().sent, m => (byte)m[0] == 8 && (Target)m[1] == Target.All);
		Assert.Contains(GameObject.Find("SlowDown").GetComponent<TNObject>().sent, m => (byte)m[0] == (byte)RFC.SlowDown);
		Assert.Equal((me.whipCount - 1).ToString(), GameObject.Find("Whip").GetComponent<MultiplayerWhipButtonController>().whipCountLabel.text);
		// The rival's whip is as strong as the rival's own charge, not this device's spent one.
		RacerController blaze = RaceData.racers.Single(r => r.racerController is OtherMultiplayerController).racerController;
		GameObject.Find("Whip").GetComponent<TNObject>().Receive(8, rival.id, 1f);
		// currentWhipEffectiveness is private, so it is read by reflection.
		Assert.Equal(1f, (float)typeof(RacerController).GetField("currentWhipEffectiveness", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(blaze));
		// The rival's model follows its horse at the track's height.
		Assert.Equal(track.path.transform.position.y, GameObject.Find(blaze.name + "_follow").transform.position.y, 3);
		Assert.Contains(GameNetworkManager.tno.sent, m => (byte)m[0] == 7);

		// Steps run until the results' tap label shows, at most 3000; the place is the local
		// racer's index plus one, and that place's prize is added to the starting 2000 coins.
		for (int i = 0; i < 3000 && !ResultsController.instance.tapLabel.activeSelf; i++) track.Step();
		Assert.True(ResultsController.instance.tapLabel.activeSelf);
		Assert.True(MultiplayerFinalResult.instance.IsGameOver());
		int place = RaceData.racers.FindIndex(r => r.racerController is MultiplayerController) + 1;
		Assert.Equal("Comet", ResultsController.instance.rows[place - 1].horseName.text);
		Assert.Equal((2000 + RacePrize.GetPrize("Derby", "m-betty-lamar", place)).ToString(), DQData.getUdata()["coins"]);
		Assert.Equal("1", DQData.getHorseDetails("Comet")["raceParticipated"]);
		// Thirty-one seconds after the results the game returns to "Horses".
		Host.Run(31f);
		Assert.Equal("Horses", Application.loadedLevelName);

		// Back in the lobby later: the stopped server left no connection behind.
		Host.Run(4f);
		Lobby();
		// Seven seconds in the rebuilt lobby still leave no connection.
		Host.Run(7f);
		Assert.False(TNManager.isConnected);
	}

	[Fact]
	public void APlayerLeavingMidRaceReturnsTheOthersToTheLobby()
	{
		Player rival = ToTheRace();
		GameObject.Find("SkipIntro").SendMessage("OnClick");
		GameNetworkManager.tno.Receive((byte)RFC.Ready, rival.id);
		Host.Run(10f);
		RaceTests.BackViewWhileTheSequenceGoesOn(MultiplayerRaceCameraController.instance);
		// The rival leaving mid-race sends this player to "Lobby" with isGameError set; the
		// rebuilt lobby shows the saved message in a dialog and clears the flag.
		TNManager.Leave(rival);
		Host.Step();
		Assert.Equal("Lobby", Application.loadedLevelName);
		Assert.True(LobbyConstants.isGameError);
		string message = LobbyConstants.gameLogMsg;
		Lobby();
		Assert.Equal(message, Object.FindObjectOfType<DialogBox>().message);
		Assert.False(LobbyConstants.isGameError);
	}

	[Fact]
	public void AGuestIsPaidForItsPlaceInTheHostsResults()
	{
		LobbyController lobby = Lobby();
		// An open room without password is joined, then the owner's room messages 4 and 5 come
		// before message 3, which loads the race scene.
		Player owner = OthersRoom(lobby, "Open~2~0~0");
		lobby.Connect();
		Host.Run(4f);
		RoomManager room = Room();
		TNObject roomLink = room.GetComponent<TNObject>();
		roomLink.Receive(4, new[] { owner.id, 1 });
		roomLink.Receive(4, new[] { TNManager.playerID, 2 });
		roomLink.Receive(5, owner.id, new[] { 1, 1, 2, 1 }, new[] { 40, 40, 40, 40, 40, 40 }, "Blaze");
		roomLink.Receive(3);
		Host.Step();
		Assert.Equal("m-betty-lamar", Application.loadedLevelName);
		NetworkRace();

		GameObject.Find("SkipIntro").SendMessage("OnClick");
		// The owner's message 4 arrives on the network object, and steps run until both racers
		// have finished, at most 3000.
		GameNetworkManager.tno.Receive(4, owner.id);
		for (int i = 0; i < 3000 && MultiplayerFinalResult.clientFinishCount < 2; i++) track.Step();
		// The host's results come in its own order: the guest won.
		Assert.Equal(2, MultiplayerFinalResult.clientFinishCount);
		GameObject.Find("FinalResult").GetComponent<TNObject>().Receive(1, new[] { "Comet", "Blaze" }, new[] { 1, 2 }, new[] { 70f, 71f });
		Host.Run(3f);
		Assert.True(ResultsController.instance.tapLabel.activeSelf);
		Assert.Equal("Comet", ResultsController.instance.rows[0].horseName.text);
		// The guest is paid the first-place prize, as the host's results rank Comet first.
		Assert.Equal((2000 + RacePrize.GetPrize("Derby", "m-betty-lamar", 1)).ToString(), DQData.getUdata()["coins"]);
	}
}
