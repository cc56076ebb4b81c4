/*
 * Shared lobby settings and state: UI colors, the selected room and row, the map lists, status
 * flags that one scene sets and another reads, and the separator used in listed room names.
 */
using UnityEngine;
using TNet;

public class LobbyConstants
{
    public static Color deselectedColor = new Color (0.161f, 0.161f, 0.161f);
	public static Color deselectedIconColor = new Color (0.282f, 0.282f, 0.282f);
	public static Color selectedColor = new Color(1f, 0.40f, 0f);
	public static RoomItem selectedRI;
	public static ServerList.Entry sEnt;//Selected room
	
	/// <summary>
	/// The two map arrays are parallel, so one map index picks both a display name and a scene name
	/// at the same position.
	/// </summary>
	public static string[] mapNames = new string[]{"Betty Lamar", "Carlyle Classic", "Royal Baron", "Johnwhitney Stakes", "Ocala Oaks", "Derby Cup"};
	public static string[] mapLevelNames = new string[]{"m-betty-lamar", "m-carlyle-classic", "m-royal-baron", "m-johnwhitney-stakes", "m-ocala-oaks", "m-derby-cup"};
	
	public static string separator = "~";
	
	public static bool isNetworkUnreachable = false;
	public static bool isGameError = false;
	public static bool isServerQuit = false;
	
	public static bool isUPNPFail = false;
	
	public static string gameLogMsg = string.Empty;
	
	/// <summary>
	/// This is tested with string Contains, so a scene name matches if it appears anywhere in this
	/// space-separated text.
	/// </summary>
	public static string multiplayerScenes = "Lobby LobbyOnline LobbyRoom";
}
