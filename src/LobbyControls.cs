/*
 * Sends a click on any lobby or room button to the lobby controller or the room manager. Each
 * button sets one flag, and OnClick runs the first set flag in the order checked.
 */
using UnityEngine;
using TNet;

public class LobbyControls : MonoBehaviour
{
	public bool isLess, isMore, isPrivateYes, isPrivateNo, isCreateTab, isServerTab, isCreateRoom, isServerConnect; 
	public bool isMap, isServerList, isDisconnect, isChat;
	public bool isStart,isReady,isCancel;
	
	private LobbyController lc;
	private RoomManager rm;
	
	/// <summary>
	/// lc and rm are set only when their objects exist, so a button may use only the flags whose
	/// target is in its scene.
	/// </summary>
	void Start () {
		if(GameObject.Find("01_LobbyController") != null) {
			lc = GameObject.Find("01_LobbyController").GetComponent<LobbyController>();
		}
		if(GameObject.Find("RoomManager") != null) {
			rm = GameObject.Find("RoomManager").GetComponent<RoomManager>();
		}
	}

	public void OnClick () {
		if(isMore)
			lc.SetMaxPlayer(true);
		else if(isLess)
			lc.SetMaxPlayer(false);
		else if(isPrivateYes){
			lc.SetPrivate(true);
		}
		else if(isPrivateNo){
			lc.SetPrivate(false);
		}
		else if(isCreateRoom){
			lc.CreateRoom();
		}
		else if(isServerTab){
			lc.UpdateList();
		}
		else if(isMap){
			// The map button's object name is its 1-based number, so a button named "3" selects
			// map index 2.
			int index = int.Parse(GetComponent<Collider>().gameObject.name);
			lc.SetMap(index - 1, GetComponent<Collider>().gameObject.transform.localPosition);
		}
		else if(isServerConnect){
			lc.Connect();
		}
		else if(isServerList){
			RoomItem ri = GetComponent<RoomItem>();
			LobbyConstants.sEnt = ri.ent;
			ri.Select();
		}
		else if(isDisconnect){
			rm.LeaveRoom();
		}
		else if(isChat){
			rm.ShowChatBox();
		}else if(isStart){
			rm.SetGame();
		}else if(isReady){
			rm.SetReady(true);
		}else if(isCancel){
			rm.SetReady(false);
		}
	}
	
}
