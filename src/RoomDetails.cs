/*
 * Holds one room's settings; the listed name carries the name, player limit, map and private flag.
 */
using UnityEngine;

public class RoomDetails {
	public string roomName = string.Empty;
	public int maxPlayers = 0;
	public int mapIndex = 0;

	public bool isPrivate = false;
	public string password = string.Empty;
	
	public string serverName = string.Empty;
	public float averageStats = 0.0f;
	public int raceClassValue = 6;
}
