// Stand-in for Unity 4's engine services the scripts call: Time, Application, PlayerPrefs,
// Resources, Screen, Input, Physics, Debug, SystemInfo, the attributes and enums.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale = 1f;
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor = 7, IPhonePlayer, Android = 11, LinuxPlayer = 13 }

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; }
		public static string persistentDataPath { get; internal set; } = "";
		public static bool isPlaying { get { return true; } }
		/// <summary>
		/// Both values are fixed in this stub: isEditor is always false and platform is always
		/// Android. Unity reports the editor state and the platform the game actually runs on.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		/// Unity loads the level at the end of the frame; so does the stand-in.
		public static void LoadLevel(string name) { Debug.Log("LoadLevel " + name); Host.pendingLevel = name; }
		/// <summary>
		/// This only logs the URL, whereas Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		/// <summary>
		/// This only logs and raises Quitting for the host to check, whereas Unity shuts the player
		/// down.
		/// </summary>
		public static void Quit() { Debug.Log("Quit"); Quitting = true; }
		public static bool Quitting { get; internal set; }
		public static void CaptureScreenshot(string filename) { Debug.Log("CaptureScreenshot " + filename); }
	}

	/// Kept in a file under persistentDataPath, a "key\ttype\tvalue" line each.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		internal static void Load()
		{
			values.Clear();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				string[] p = line.Split(new[] { '\t' }, 3);
				if (p.Length < 3) continue;
				values[p[0]] = p[1] == "i" ? int.Parse(p[2]) : p[1] == "f" ? float.Parse(p[2], System.Globalization.CultureInfo.InvariantCulture) : (object)p[2];
			}
		}
		public static void Save()
		{
			File.WriteAllLines(FilePath, values.Select(kv => kv.Key + "\t" + (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t"
				+ Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture)));
		}
		/// <summary>
		/// Every set rewrites the whole file at once, whereas Unity keeps changes in memory until
		/// Save is called or the application quits.
		/// </summary>
		static void Set(string key, object value) { values[key] = value; Save(); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteAll() { values.Clear(); Save(); }
	}

	/// TextAssets come from the Resources folder beside the binaries (path without extension);
	/// art that is not shipped is a blank placeholder; prefabs are those the host registered.
	public static class Resources
	{
		public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			if (Host.prefabs.TryGetValue(path, out Object prefab))
			{
				if (type == typeof(Transform)) return ((GameObject)prefab).transform;
				if (type.IsInstanceOfType(prefab)) return prefab;
			}
			string file = Directory.Exists(Path.GetDirectoryName(Path.Combine(folder, path)))
				? Directory.GetFiles(Path.GetDirectoryName(Path.Combine(folder, path)), Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			if (file != null && (type == typeof(Object) || type == typeof(TextAsset)))
				return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			if (typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type)) return null;
			// An AudioClip, Material or any other non-text type with no registered prefab comes
			// back as an empty named object, even when nothing exists at the path. Unity's
			// Resources.Load returns null in that case.
			if (type == typeof(AudioClip)) return new AudioClip { name = path };
			if (type == typeof(Material)) return new Material { name = path };
			if (type == typeof(TextAsset)) return null;
			return new Texture2D(1, 1) { name = path };
		}
	}

	public class TextAsset : Object
	{
		readonly string content;
		public TextAsset(string text) { content = text; }
		public string text { get { return content; } }
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(content); } }
	}

	public sealed class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public static class Screen
	{
		/// <summary>
		/// These are fixed at 1280×720 unless the host assigns them, whereas Unity reports the real
		/// screen size.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Menu = 319 }

	public class Gyroscope
	{
		public bool enabled;
		public Vector3 rotationRate;
	}

	/// Nothing is pressed unless the host says so (Input.keysUp holds the keys released this frame).
	public static class Input
	{
		public static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
		public static Gyroscope gyro { get; } = new Gyroscope();
	}

	public static class SystemInfo
	{
		public static bool supportsGyroscope { get { return false; } }
	}

	/// No physics: casts find nothing.
	public static class Physics
	{
		/// <summary>
		/// Every cast misses in this stub, whereas Unity tests the ray against the scene's
		/// colliders.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = default(RaycastHit); return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) { return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) { hitInfo = default(RaycastHit); return false; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public struct LayerMask
	{
		public int value;
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "NGUI" };
		public static int NameToLayer(string layerName) { return names.IndexOf(layerName); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Host.Report(exception); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum QueueMode { CompleteOthers, PlayNow }
	public enum PlayMode { StopSameLayer, StopAll = 4 }
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }

	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}
}
