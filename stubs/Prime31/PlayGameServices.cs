// Stand-in for Prime31's Google Play Game Services plugin (sign-in, player info, cloud
// snapshots, leaderboards). Sign-in succeeds when the player signs in (authenticate); the silent
// try succeeds only after an earlier sign-in on this device. Snapshots are files in a folder
// of the stand-in (GooglePlayCloud/<playerId> under the data folder), so a save can be loaded again.
// Events fire at once, on the caller's thread.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Prime31
{
	public class GPGPlayerInfo
	{
		public string playerId;
		public string name;
		public string avatarUrl;
	}

	public class GPGSnapshotMetadata
	{
		public string name;
		public string description;
	}

	public class GPGSnapshot
	{
		public GPGSnapshotMetadata metadata = new GPGSnapshotMetadata();
		public byte[] snapshotData;
	}

	public class GPGLeaderboardMetadata { }
	public class GPGAchievementMetadata { }

	public enum GPGSnapshotConflictPolicy { Manual, LongestPlaytime, LastKnownGood, MostRecentlyModified }
	public enum GPGToastPlacement { Top, Bottom, Center, TopCenter }
	public enum GPGLeaderboardTimeScope { Unknown, Today, ThisWeek, AllTime }

	public static class GPGManager
	{
		public static event Action<string> authenticationSucceededEvent;
		public static event Action<string> authenticationFailedEvent;
		public static event Action userSignedOutEvent;
		public static event Action<string> reloadDataForKeySucceededEvent;
		public static event Action<string> reloadDataForKeyFailedEvent;
		public static event Action<GPGSnapshot> loadSnapshotSucceededEvent;
		public static event Action<string> loadSnapshotFailedEvent;
		public static event Action saveSnapshotSucceededEvent;
		public static event Action<string> saveSnapshotFailedEvent;

		internal static void Fire<T>(Action<T> e, T arg) { if (e != null) e(arg); }
		internal static void Fire(Action e) { if (e != null) e(); }
		internal static void AuthenticationSucceeded(string id) { Fire(authenticationSucceededEvent, id); Fire(reloadDataForKeySucceededEvent, "GPGModelLocalPlayerKey"); }
		internal static void AuthenticationFailed(string error) { Fire(authenticationFailedEvent, error); }
		internal static void SignedOut() { Fire(userSignedOutEvent); }
		internal static void Loaded(GPGSnapshot s) { Fire(loadSnapshotSucceededEvent, s); }
		internal static void LoadFailed(string error) { Fire(loadSnapshotFailedEvent, error); }
		internal static void Saved() { Fire(saveSnapshotSucceededEvent); }
		internal static void SaveFailed(string error) { Fire(saveSnapshotFailedEvent, error); }
	}

	public static class PlayGameServices
	{
		/// The account that signs in on this device.
		public static GPGPlayerInfo localPlayer = new GPGPlayerInfo { playerId = "player-0001", name = "Player One", avatarUrl = "http://photos.play-games.example/player-0001.png" };
		static bool signedIn;

		static string Folder
		{
			get
			{
				string path = Path.Combine(Application.persistentDataPath, "GooglePlayCloud");
				Directory.CreateDirectory(path);
				return path;
			}
		}
		static string Marker { get { return Path.Combine(Folder, "signed-in-before"); } }
		/// Each account's snapshots are kept apart.
		static string Snapshot(string snapshotName)
		{
			string path = Path.Combine(Folder, localPlayer.playerId);
			Directory.CreateDirectory(path);
			return Path.Combine(path, snapshotName);
		}

		/// <summary>
		/// This only logs; the client id and scope flags are ignored. Prime31's plugin uses them to
		/// set up the Play Games client.
		/// </summary>
		public static void init(string clientId, bool requestAppStateScope, bool requestCloudSaveScope, bool fetchMetadataAfterAuthentication) { Debug.Log("PlayGameServices.init"); }
		public static void enableDebugLog(bool shouldEnable) { }
		public static void setWelcomeBackToastSettings(GPGToastPlacement placement, int offset) { }
		public static void setAchievementToastSettings(GPGToastPlacement placement, int offset) { }

		/// <summary>
		/// Sign-in here succeeds at once, with no screen, and cannot fail. Prime31's plugin opens
		/// Google's sign-in flow, which the player can cancel or which can fail.
		/// </summary>
		public static void authenticate()
		{
			signedIn = true;
			File.WriteAllText(Marker, localPlayer.playerId);
			GPGManager.AuthenticationSucceeded(localPlayer.playerId);
		}

		public static void attemptSilentAuthentication()
		{
			if (File.Exists(Marker)) authenticate();
			else GPGManager.AuthenticationFailed("no earlier sign-in");
		}

		public static bool isSignedIn() { return signedIn; }

		public static void signOut()
		{
			signedIn = false;
			File.Delete(Marker);
			GPGManager.SignedOut();
		}

		/// Forgets the session (not the device's earlier sign-in), as a new start of the app does.
		public static void ResetSession() { signedIn = false; }

		public static GPGPlayerInfo getLocalPlayerInfo() { return signedIn ? localPlayer : null; }

		/// <summary>
		/// The data goes to a local file under persistentDataPath, not to Google's cloud. The
		/// description, conflict policy and createIfMissing are ignored here.
		/// </summary>
		public static void saveSnapshot(string snapshotName, bool createIfMissing, byte[] data, string description, GPGSnapshotConflictPolicy policy)
		{
			if (!signedIn) { GPGManager.SaveFailed("not signed in"); return; }
			File.WriteAllBytes(Snapshot(snapshotName), data);
			GPGManager.Saved();
		}

		/// A snapshot not saved yet loads empty, as it is created when missing.
		public static void loadSnapshot(string snapshotName)
		{
			if (!signedIn) { GPGManager.LoadFailed("not signed in"); return; }
			string path = Snapshot(snapshotName);
			GPGSnapshot snapshot = new GPGSnapshot { snapshotData = File.Exists(path) ? File.ReadAllBytes(path) : new byte[0] };
			snapshot.metadata.name = snapshotName;
			GPGManager.Loaded(snapshot);
		}

		public static void deleteSnapshot(string snapshotName) { File.Delete(Snapshot(snapshotName)); }

		/// <summary>
		/// This only logs; Prime31's plugin opens the Play Games leaderboard screen.
		/// </summary>
		public static void showLeaderboard(string leaderboardId) { Debug.Log("Leaderboard " + leaderboardId); }
		public static void showLeaderboards() { Debug.Log("Leaderboards"); }
		public static void submitScore(string leaderboardId, long score, string tag) { Debug.Log("Score " + score + " to " + leaderboardId); }
		public static void loadScoresForLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope, bool isSocial, bool personalCenteredScores) { Debug.Log("Scores of " + leaderboardId); }
		public static List<GPGLeaderboardMetadata> getAllLeaderboardMetadata() { return new List<GPGLeaderboardMetadata>(); }
		public static List<GPGAchievementMetadata> getAllAchievementMetadata() { return new List<GPGAchievementMetadata>(); }
		public static void loadProfileImageForUri(string uri) { Debug.Log("Profile image " + uri); }
	}

	/// The Prime31 demo base class: a MonoBehaviour.
	public class MonoBehaviourGUI : MonoBehaviour { }
}
