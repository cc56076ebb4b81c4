using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a fresh install: a clean engine and an empty data folder. The folder is
/// the same for the whole run, since the game keeps its documents path in a static field.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected static readonly string DataFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

	protected GameTest()
	{
		if (Directory.Exists(DataFolder))
			Directory.Delete(DataFolder, true);
		Host.Reset(DataFolder);
		// Every web request of the game goes to the web services stand-in on this machine.
		Environment.SetEnvironmentVariable("GAME_WEB_HOST", WebServices.Start());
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

	/// A script that threw, as Unity would log it, fails the test.
	public void Dispose()
	{
		Assert.Empty(Host.Errors);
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

	/// Fills the component's unset public fields as a scene would: each object or component field
	/// gets a child named after it (whose own fields are filled too), each serializable class
	/// field an instance. Arrays, and the fields named in skip, are left to the caller.
	protected static T Wire<T>(T component, params string[] skip) where T : Component
	{
		WireFields(component, component.transform, 3, skip);
		return component;
	}

	static void WireFields(object target, Transform parent, int depth, string[] skip)
	{
		foreach (System.Reflection.FieldInfo f in target.GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
		{
			object value = f.GetValue(target);
			if (Array.IndexOf(skip, f.Name) >= 0)
				continue;
			if (value != null && !(value is UnityEngine.Object o && !o))
				continue;
			Type type = f.FieldType;
			if (type == typeof(GameObject))
				f.SetValue(target, Child<Transform>(parent, f.Name).gameObject);
			else if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && depth > 0)
			{
				Transform child = Child<Transform>(parent, f.Name);
				Component made = child.GetComponent(type) ?? child.gameObject.AddComponent(type);
				f.SetValue(target, made);
				WireFields(made, child, depth - 1, skip);
			}
			else if (type.IsClass && type.IsSerializable && type.Namespace == null && !type.IsArray && !typeof(Delegate).IsAssignableFrom(type) && depth > 0)
			{
				object made = Activator.CreateInstance(type);
				f.SetValue(target, made);
				WireFields(made, Child<Transform>(parent, f.Name), depth - 1, skip);
			}
		}
	}

	/// Sets a public field by name, for scripts of different types with the same fields.
	protected static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field).SetValue(target, value);
	}

	/// A root for a screen's objects, inactive while they are made, as a scene is before it loads.
	protected static GameObject Root()
	{
		GameObject root = new GameObject("UI Root");
		root.SetActive(false);
		return root;
	}

	/// The open dialog's button: NGUI sends the tap to the dialog.
	protected static void Answer(string tap)
	{
		Host.Step();
		UnityEngine.Object.FindObjectOfType<DialogBox>().SendMessage(tap);
		Host.Step();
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
