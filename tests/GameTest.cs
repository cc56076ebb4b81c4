using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a fresh install: a clean engine and an empty data folder. The folder is
/// the same for the whole run, since the game keeps its documents path in a static field.
/// </summary>
public abstract class GameTest
{
	protected static readonly string DataFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

	protected GameTest()
	{
		if (Directory.Exists(DataFolder))
			Directory.Delete(DataFolder, true);
		Host.Reset(DataFolder);
		Prime31.PlayGameServices.ResetSession();
		GoogleIAB.approvePurchasesForTest = false;
		EtceteraAndroid.notifications.Clear();
		GameInitializer.signedIn = false;
		DSGlobals.isPopUpActive = false;
	}

	/// Starts the game as Unity does: loads the boot scene and creates its objects.
	protected static void Boot()
	{
		Load("Initializer");
		BootScene.Build();
	}

	/// Starts the stand-in of the game's web services and points the game's web hosts at it.
	protected static void StartWebServices()
	{
		Environment.SetEnvironmentVariable("GAME_WEB_HOST", WebServices.Start());
	}

	protected static string Documents { get { return DQData.GetOldDocumentsPath(); } }

	/// Loads a level as Unity does at the end of a frame; the host then builds the screen.
	protected static void Load(string level)
	{
		Application.LoadLevel(level);
		Host.Step();
	}

	protected static T Make<T>(string name = null, GameObject parent = null) where T : Component
	{
		GameObject go = new GameObject(name ?? typeof(T).Name);
		if (parent != null)
			go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	/// A child object at the path under the parent (made as needed), with the component.
	protected static T Child<T>(Component parent, string path) where T : Component
	{
		Transform at = parent.transform;
		foreach (string name in path.Split('/'))
		{
			Transform next = at.Find(name);
			if (next == null)
			{
				next = new GameObject(name).transform;
				next.parent = at;
			}
			at = next;
		}
		return at.GetComponent<T>() ?? at.gameObject.AddComponent<T>();
	}

	/// The coin and diamond counters of the top bar, as every screen has them.
	protected static void MakeCounters()
	{
		GameObject coins = new GameObject("Coins");
		coins.AddComponent<UILabel>();
		coins.AddComponent<CoinsController>();
		GameObject diamonds = new GameObject("Diamonds");
		diamonds.AddComponent<UILabel>();
		diamonds.AddComponent<DiamondsController>();
	}

	/// A foal saved by the breeding screen's own saver.
	protected static string Breed(string name, string gender = "Male", int stat = 10)
	{
		HorseStats stats = new HorseStats(stat);
		return new BreedingNewHorse().SaveNewBredHorse(name, stats, "3", "01/01/2026", gender);
	}

	protected static void Select(string name)
	{
		SelectedHorse.data = new HorseData { name = name };
		SelectedHorse.RefreshXMLData();
	}
}
