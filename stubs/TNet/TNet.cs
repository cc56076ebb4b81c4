// Stand-in for the TNet networking library and its game server (plain, one process, no
// sockets). A server started here is listed in the lobby; connecting and joining a channel
// succeed and load its level (a wrong channel password is refused on the next frame); stopping it
// drops this device's connection; the network callbacks go out to every object as TNet's do;
// Send calls the [RFC(id)] receivers on this machine when the target includes it. The host's part
// plays the other players: Join adds one to the room (the first sets its password), Leave takes
// one out, and Receive delivers an RFC as if one of them had sent it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using UnityEngine;

namespace TNet
{
	/// TNet's list: a size and an indexer over its buffer, which reads empty past the size.
	public class List<T> : IEnumerable<T>
	{
		readonly System.Collections.Generic.List<T> items = new System.Collections.Generic.List<T>();
		public int size { get { return items.Count; } }
		public T this[int i] { get { return i < items.Count ? items[i] : default(T); } set { items[i] = value; } }
		public void Add(T item) { items.Add(item); }
		public bool Remove(T item) { return items.Remove(item); }
		public bool Contains(T item) { return items.Contains(item); }
		public void Clear() { items.Clear(); }
		public IEnumerator<T> GetEnumerator() { return items.GetEnumerator(); }
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
	}

	public enum Target { All, AllSaved, Others, OthersSaved, Host, Broadcast }

	[AttributeUsage(AttributeTargets.Method)]
	public class RFCAttribute : Attribute
	{
		public int id;
		public RFCAttribute(int rid) { id = rid; }
	}

	/// A player, with the race details the game keeps on it.
	public class Player
	{
		static int lastID;
		public int id = ++lastID;
		public string name = "Guest";
		public int playerID, laneNumber, colorIndex, shirtIndex, skinIndex, gender;
		public int[] stats = new int[6];
		public string horseName = string.Empty;
		public bool isReady;
	}

	public class ServerList
	{
		public class Entry
		{
			internal Func<string> nameOf;
			public string name { get { return nameOf(); } set { nameOf = () => value; } }
			public IPEndPoint externalAddress, internalAddress;
			public int playerCount;
		}
		public List<Entry> list = new List<Entry>();
	}

	public static class Tools
	{
		public static IPEndPoint ResolveEndPoint(string address, int port) { return new IPEndPoint(IPAddress.Loopback, port); }
	}

	/// The lobby link: it stays across level loads while the game is online.
	public class TNUdpLobbyClient : MonoBehaviour
	{
		public int remotePort = 5129;
		void Awake() { DontDestroyOnLoad(gameObject); }
	}

	public static class TNLobbyClient
	{
		public static ServerList knownServers = new ServerList();
	}

	/// The game server started on this machine.
	public static class TNServerInstance
	{
		public enum Type { Lan, Udp, Tcp }
		public static string serverName = "Game Server";
		internal static ServerList.Entry running;
		internal static string channelPassword;

		public static bool Start(int tcpPort, int udpPort, string fileName, int lobbyPort)
		{
			if (running != null) return false;
			running = new ServerList.Entry { nameOf = () => serverName, externalAddress = new IPEndPoint(IPAddress.Loopback, tcpPort), internalAddress = new IPEndPoint(IPAddress.Loopback, tcpPort) };
			TNLobbyClient.knownServers.list.Add(running);
			UnityEngine.Object.DontDestroyOnLoad(new GameObject("_Server"));
			return true;
		}
		public static bool Start(int tcpPort, int udpPort, string fileName, Type type, IPEndPoint remoteLobby) { return Start(tcpPort, udpPort, fileName, 0); }

		public static void MakePrivate() { TNLobbyClient.knownServers.list.Remove(running); }

		/// Stopping drops this device's connection to it.
		public static void Stop(string fileName)
		{
			if (running != null && TNManager.server == running) TNManager.Disconnect();
			TNLobbyClient.knownServers.list.Remove(running);
			running = null;
			channelPassword = null;
		}
	}

	public static class TNManager
	{
		public static Player player = new Player();
		public static List<Player> players = new List<Player>();
		public static bool isConnected { get; private set; }
		public static bool isTryingToConnect { get { return false; } }
		public static bool isInChannel { get; private set; }
		public static int hostID { get; private set; }
		public static bool isHosting { get { return isInChannel && hostID == player.id; } }
		public static int playerID { get { return player.id; } }
		public static string playerName { get { return player.name; } set { player.name = value; } }
		internal static ServerList.Entry server;

		/// A callback of one value or none goes by SendMessage; one of more values is called on each
		/// script that has it with as many parameters, as TNet's broadcast does.
		static void Notify(string message, params object[] args)
		{
			foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
			{
				if (args.Length <= 1) { go.SendMessage(message, args.Length == 0 ? null : args[0], SendMessageOptions.DontRequireReceiver); continue; }
				foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
				{
					MethodInfo m = mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
						.FirstOrDefault(f => f.Name == message && f.GetParameters().Length == args.Length);
					try { if (m != null) m.Invoke(mb, args); }
					catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
				}
			}
		}

		public static Player GetPlayer(int id) { return id == player.id ? player : players.FirstOrDefault(p => p.id == id); }
		public static void SetTimeout(int seconds) { }
		public static void StartUDP(int port) { }

		/// Connects to a server listed here; others cannot be reached.
		public static void Connect(IPEndPoint externalAddress, IPEndPoint internalAddress)
		{
			server = TNLobbyClient.knownServers.list.FirstOrDefault(e => e.externalAddress.Equals(externalAddress));
			isConnected = server != null;
			Notify("OnNetworkConnect", isConnected, isConnected ? null : "Unable to connect");
		}

		public static void JoinChannel(int channelID, string levelName, bool persistent, int playerLimit, string password)
		{
			bool first = server == TNServerInstance.running && TNServerInstance.channelPassword == null && server != null && server.playerCount == 0;
			if (first) TNServerInstance.channelPassword = password ?? string.Empty;
			else if (!string.IsNullOrEmpty(TNServerInstance.channelPassword) && TNServerInstance.channelPassword != password)
			{
				// The server's refusal arrives on a later frame.
				new GameObject("TNet reply").AddComponent<Reply>().answer = () => Notify("OnNetworkJoinChannel", false, "Wrong password");
				return;
			}
			isInChannel = true;
			if (first) hostID = player.id;
			if (server != null) server.playerCount = players.size + 1;
			Notify("OnNetworkJoinChannel", true, null);
			if (!string.IsNullOrEmpty(levelName)) Application.LoadLevel(levelName);
		}

		public static void LeaveChannel()
		{
			isInChannel = false;
			Notify("OnNetworkLeaveChannel");
		}

		public static void Disconnect()
		{
			if (!isConnected) return;
			isConnected = isInChannel = false;
			players.Clear();
			Notify("OnNetworkDisconnect");
		}

		/// The host's part: another player joins the room (the host when the room is new, who sets
		/// its channel's password).
		public static Player Join(string name, string password = null)
		{
			Player other = new Player { name = name };
			players.Add(other);
			if (!isInChannel) { hostID = other.id; TNServerInstance.channelPassword = password; }
			if (server != null) server.playerCount = players.size + 1;
			Notify("OnNetworkPlayerJoin", other);
			return other;
		}

		/// The host's part: another player leaves.
		public static void Leave(Player other)
		{
			players.Remove(other);
			if (server != null) server.playerCount = players.size + 1;
			Notify("OnNetworkPlayerLeave", other);
		}

		/// Forgets the session, as a new start of the app does.
		public static void Reset()
		{
			isConnected = isInChannel = false;
			players.Clear();
			player = new Player();
			hostID = 0;
			server = null;
			TNServerInstance.Stop(null);
			TNLobbyClient.knownServers.list.Clear();
		}
	}

	/// A server's reply, handed on in the next frame's update as TNet does.
	class Reply : MonoBehaviour
	{
		internal Action answer;
		void Update() { Destroy(gameObject); answer(); }
	}

	public class TNObject : MonoBehaviour
	{
		/// The RFCs sent to other players, for a run to read.
		public readonly System.Collections.Generic.List<object[]> sent = new System.Collections.Generic.List<object[]>();

		public void Send(byte rfcID, Target target, params object[] objs)
		{
			sent.Add(new object[] { rfcID, target, objs });
			bool here = target == Target.All || target == Target.AllSaved || target == Target.Broadcast || (target == Target.Host && TNManager.isHosting);
			if (here) Receive(rfcID, objs);
		}
		public void Send(int rfcID, Target target, params object[] objs) { Send((byte)rfcID, target, objs); }
		public void SendQuickly(byte rfcID, Target target, params object[] objs) { Send(rfcID, target, objs); }
		public void SendQuickly(int rfcID, Target target, params object[] objs) { Send((byte)rfcID, target, objs); }

		/// Calls the [RFC(id)] receivers on this object, as a message from the network does.
		public void Receive(byte rfcID, params object[] objs)
		{
			foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
				foreach (MethodInfo m in mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					RFCAttribute rfc = m.GetCustomAttribute<RFCAttribute>();
					if (rfc == null || rfc.id != rfcID) continue;
					try { m.Invoke(mb, objs); }
					catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
				}
		}
	}

	public class TNBehaviour : MonoBehaviour
	{
		public TNObject tno { get { return GetComponent<TNObject>(); } }
	}
}
