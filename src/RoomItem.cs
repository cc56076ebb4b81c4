/*
 * One row in the room list. It displays a listed room's name, map and capacity, keeps the room's
 * entry for selecting and joining, and recolors itself when chosen.
 */
using UnityEngine;
using TNet;

public class RoomItem : MonoBehaviour {
	public UILabel roomName, mapName, capacity;
	public UISprite lockIcon;
	
	public string rmText;
	public string mnText;
	public string cText;
	public string mAddress;
	public bool isPrivate = false;
	//TNet
	public TNet.ServerList.Entry ent;
	
	void Start () {
		rmText = string.Empty;
		mnText = string.Empty;
		cText = string.Empty;
		mAddress = string.Empty;
		isPrivate = false;
	}
	
	/// <summary>
	/// Only one row is highlighted at a time, because the row held in the shared selectedRI is
	/// deselected before this one takes its place.
	/// </summary>
	public void Select(){
		//Previous selected RoomItem
		if(LobbyConstants.selectedRI != null)
			LobbyConstants.selectedRI.Deselect();
		
		//Set color of selected item.
		roomName.color = LobbyConstants.selectedColor;
		mapName.color = LobbyConstants.selectedColor;
		capacity.color = LobbyConstants.selectedColor;
		lockIcon.color = LobbyConstants.selectedColor;
		//set to new RoomItem, RoomItem which was SELECTED.
		LobbyConstants.selectedRI = gameObject.GetComponent<RoomItem>();
	}
	
	public void Deselect(){
		roomName.color = LobbyConstants.deselectedColor;
		mapName.color = LobbyConstants.deselectedColor;
		capacity.color = LobbyConstants.deselectedColor;
		// The lock icon goes back to its own darker grey rather than the text color.
		lockIcon.color = LobbyConstants.deselectedIconColor;
	}
	
	public void SetPrivate(bool _private) {
		lockIcon.enabled = _private;
	}
	
	public void SetRoomName(string rm) {
		roomName.text = rm;
		rmText = rm;
	}
	
	public void SetMapName(string map) {
		mapName.text = "( " + map + " )";
		mnText = map;
	}
	
	public void SetCapacity(int max, int playerCount) {
		// Shows the current count before the limit, so 3 players in a room of 4 reads "( 3 / 4 )".
		capacity.text = "( " + playerCount + " / "  + max + " )";
	}
	
	public void JoinRoom(){
		//start connection to RoomItem's ExternalAddress, InternalAddress
		TNManager.Connect(ent.externalAddress, ent.internalAddress);
	}
	
	public void DestroyItem(){
		DestroyImmediate(gameObject);
	}
}
