/*
 * Runs the lobby screen. It gathers the create-room settings, builds the room's listed name and
 * hands both to the connection manager. It also draws the list of found rooms and passes on join
 * attempts. Awake replaces any existing manager object with a fresh copy of the prefab, Start
 * finds it by name, and all later calls go through lcm. The manager calls back into AddRoomItem,
 * CleanUpList and ShowOverlay.
 */
using UnityEngine;
using TNet;
using System;

public class LobbyController : MonoBehaviour
{
	public UILabel mpUI;
	public GameObject mpLess, mpMore;
	public GameObject privateYes, privateNo;
	public GameObject passwordHolder;
	public UILabel passError;
	public Transform mapCheck;
	public Transform serverListHolder;
	public GameObject roomItemPrefab;
	public LobbyConnectionManager lcm;
	public GameObject lcmPrefab;
	public GameObject passBg, overlay, ep;
	public GameObject popupParent;
	
	public GameObject serverContent;
	public GameObject createContent;
	public GameObject serverActiveTab, createActiveTab, serverInactiveTab, createInactiveTab;
	public Transform serverLeftBG;
	public GameObject serverRightBG;
	
	public GameObject createBtn, serverBtn;
	
	public UIInputSaved roomNameUI1, roomNameUI2;
	
	private bool isPrivate;
	private int mapIndex = 0;
	private string roomName = string.Empty;
	private string pass1 = string.Empty;
	private string pass2 = string.Empty;
	private int maxPlayer = 2;
	private bool isPassError = false;
	private string passErrorMsg = string.Empty;
	
	private string filterName = string.Empty;
	
	/// <summary>
	/// Removing the old manager first leaves only one object with the name that Start and other
	/// scripts search for. The new copy is renamed because Instantiate adds a clone suffix to the
	/// name.
	/// </summary>
	void Awake(){
		if(GameObject.Find("00_LobbyConnectionManager") != null){
			DestroyImmediate(GameObject.Find("00_LobbyConnectionManager").gameObject);
		}
		
		GameObject lcmo = (GameObject)Instantiate(lcmPrefab, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);
		lcmo.name = "00_LobbyConnectionManager";
	}

	void Start () {
		maxPlayer = 2;
		mapIndex = 0;
		isPrivate = true;
		isPassError = false;
		SetPrivate(isPrivate);
		passError.text = string.Empty;
		roomName = roomNameUI1.text;
		
		lcm = GameObject.Find("00_LobbyConnectionManager").GetComponent<LobbyConnectionManager>();

		UIDraggablePanel dp = mapCheck.parent.parent.gameObject.GetComponent<UIDraggablePanel>();
		dp.iOSDragEmulation = false;
		dp = null;
		
		if(LobbyConstants.isGameError)
		{
			DSGlobals.ShowDialogBox(popupParent, gameObject, string.Empty, "OK", "Warning", LobbyConstants.gameLogMsg);
			LobbyConstants.isGameError = false;
			LobbyConstants.gameLogMsg = string.Empty;
		}
		
		InvokeRepeating("CheckNetworkAvailability", 0.2f, 3.0f);
	}

	/// <summary>
	/// Polls the shared unreachable flag every three seconds. When the flag is set, it hides the
	/// overlay and any creating or joining dialog, shows a warning naming BackToStable, and stops
	/// polling. A UPnP failure flag is only cleared here.
	/// </summary>
	void CheckNetworkAvailability(){
		if(LobbyConstants.isNetworkUnreachable)
		{
			LobbyConstants.isNetworkUnreachable = false;
			overlay.SetActiveRecursively(false);
			LobbyConstants.isGameError = false;
			LobbyConstants.gameLogMsg = "Network Unreachable.";
			DSGlobals.ShowDialogBox(popupParent, gameObject, "BackToStable", "OK", "Warning", LobbyConstants.gameLogMsg);
			if(GameObject.Find("CreatingRaceDialogPrefab(Clone)") != null)
				Destroy(GameObject.Find("CreatingRaceDialogPrefab(Clone)").gameObject);
			else if(GameObject.Find("JoiningRaceDialogPrefab(Clone)") != null)
				Destroy(GameObject.Find("JoiningRaceDialogPrefab(Clone)").gameObject);
			CancelInvoke("CheckNetworkAvailability");
		}
		else if(LobbyConstants.isUPNPFail) 
		{
			LobbyConstants.isUPNPFail = false;
		}
	}
	
	public void BackToStable(){
		Application.LoadLevel("Horses");
	}
	
	public void SetRoomName(string name){
		roomName = name;
	}
	
	public string GetRoomName(){
		return roomName;
	}
	
	public void SetPassword1(string _pass1) {
		pass1 = _pass1;
	}
	
	/// <summary>
	/// Called with the confirmation entry. The error flag set here is what CreateRoom checks before
	/// it starts a private room, so the two entries must match.
	/// </summary>
	public void SetPassword2(string _pass2) {
		pass2 = _pass2;
		if(pass1 != pass2){
			isPassError = true;
			passError.text = "*Passwords don’t match. Please Type again.";
		}
		else{
			isPassError = false;
			passError.text = string.Empty;
		}
	}
	
	/// <summary>
	/// Keeps maxPlayer between 2 and 8. Pressing more at 8 adds 0 and pressing less at 2 subtracts
	/// 0, and the label is redrawn either way.
	/// </summary>
	public void SetMaxPlayer(bool isMore) {
		if(isMore){
			maxPlayer += (maxPlayer < 8 ? 1 : 0);
			mpUI.text = string.Empty + maxPlayer;
		}
		else{
			maxPlayer -= (maxPlayer > 2 ? 1 : 0);
			mpUI.text = string.Empty + maxPlayer;
		}
	}
	
	/// <summary>
	/// The flag stored is the inverse of the argument, and the yes and no markers and the password
	/// background follow the stored flag.
	/// </summary>
	public void SetPrivate(bool _isPrivate){
		isPrivate = _isPrivate? false : true;
		if(isPrivate){
			privateYes.SetActiveRecursively(true);
			privateNo.SetActiveRecursively(false);
			passBg.SetActiveRecursively(false);
		}else{
			privateYes.SetActiveRecursively(false);
			privateNo.SetActiveRecursively(true);
			passBg.SetActiveRecursively(true);
		}
	}
	
	public void SetMap(int _index, Vector3 _pos) {
		mapIndex = _index;
		mapCheck.localPosition = _pos;
	}
	
	public void CreateRoom() {
		if(GameObject.Find("_Server") != null) {
			DSGlobals.ShowDialogBox(popupParent, gameObject, string.Empty, "OK", "Stopping Server", "Please wait and try again.");
			return;
		}

		string log = string.Empty;
		log += "Name : " + roomName + "\n";
		log += "Players : " + maxPlayer + "\n";
		log += "Private : " + isPrivate + "\n";
		log += "Password : " + pass1 + "\n";
		log += "Map index : " + LobbyConstants.mapNames[mapIndex] + "\n";
		
		// The name is read from the second input and trimmed. It must not contain the separator,
		// because AddRoomItem and the manager split the listed name on it.
		roomName = roomNameUI2.text.Trim();
		if(roomName != string.Empty) {
			if(roomName.Contains(LobbyConstants.separator)){
				DSGlobals.ShowDialogBox(popupParent, gameObject, string.Empty, "OK", "Required", "Invalid Name.");
				return;
			}else if(isPrivate && isPassError){
				return;
			}
			
			// The listed name joins the name, player limit, map index and private flag with the
			// separator. For example, "Derby" with 4 players, map 5 and private gives
			// "Derby~4~5~1".
			string roomDetails = roomName + LobbyConstants.separator;
			roomDetails += maxPlayer + LobbyConstants.separator;
			roomDetails += mapIndex + LobbyConstants.separator;
			// The password stays on this device: the room's channel checks it when a player joins.
			roomDetails += (isPrivate ? 1 : 0);
			
			// lcm.rd is filled before StartServer because the manager keeps this password when it
			// rebuilds rd from the listed name.
			lcm.rd = new RoomDetails();
			lcm.rd.roomName = roomName;
			lcm.rd.maxPlayers = maxPlayer;
			lcm.rd.mapIndex = mapIndex;
			lcm.rd.isPrivate = isPrivate;
			lcm.rd.password = pass1;
			if(lcm.StartServer(roomDetails)) {
				ShowOverlay(true, lcm.rd.isPrivate);
				DSGlobals.ShowCreatingMapDialogBox();
			}
		}else{
			DSGlobals.ShowDialogBox(popupParent, gameObject, string.Empty, "OK", "Required", "Please enter server name.");
		}
	}
	
	private void CallbackFunction() {
	}
	
	/// <summary>
	/// An empty name brings up a prompt. The manager's Connect also does nothing for an empty name,
	/// so no connection is attempted.
	/// </summary>
	public void Connect() {
		roomName = roomNameUI1.text;
		if(roomName == string.Empty)
		{
			DSGlobals.ShowDialogBox(popupParent, gameObject, string.Empty, "OK", "Required", "Please enter a name.");
		}
		
		//Connect with Player Name
		lcm.Connect(roomName);
	}
	
	public void SetRoom(int roomId) {
	}
	
	/// <summary>
	/// Returns true only when a row was added; the manager then moves the next row 60 lower. The
	/// filter is a substring match on the room name, and an empty filter lets every room through.
	/// </summary>
	public bool AddRoomItem(TNet.ServerList.Entry ent, float yPos){ 
		
		string[] s = ScriptHelper.Split(ent.name, LobbyConstants.separator);
		// Each listed room's details are its own; the room this device hosts or picked stays in lcm.rd.
		RoomDetails rd = new RoomDetails();
		rd.roomName = s[0];
		
		if(rd.roomName.Contains(filterName) || filterName == string.Empty){
			GameObject go = Instantiate(roomItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			go.transform.parent = serverListHolder;
			go.transform.localPosition = new Vector3(0,yPos,0);
			go.transform.localScale = new Vector3(1, 1, 1);
			
			RoomItem ri = go.GetComponent<RoomItem>();
			ri.ent = ent;
			
			rd.maxPlayers = ScriptHelper.GetInt(s[1]);
			rd.mapIndex = ScriptHelper.GetInt(s[2]);
			rd.isPrivate = s[3] == "0" ? false : true;
			
			ri.SetRoomName(s[0]);
			ri.SetPrivate(rd.isPrivate);
			ri.SetMapName(LobbyConstants.mapNames[rd.mapIndex]);
			ri.SetCapacity(rd.maxPlayers, ent.playerCount);
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// The password panel ep is shown only for a private room and only when the create window is
	/// absent. A host creating a private room therefore sees just the overlay.
	/// </summary>
	public void ShowOverlay(bool isShow, bool isPrivate){
		overlay.SetActiveRecursively(isShow);
		if(GameObject.Find("02 WindowCreateServer") == null && isPrivate){
			ep.SetActiveRecursively(isShow);
		}
	}
	
	/// <summary>
	/// The typed password goes with the join; the room's channel refuses a wrong one.
	/// </summary>
	public void CheckPassword(string pass){
		// The password is set before connecting so that the join which follows carries it. A
		// refused join disconnects, and the manager's join callback tells the player.
		if(lcm.rd != null){
			lcm.rd.password = pass;
			TNManager.Connect(LobbyConstants.sEnt.externalAddress, LobbyConstants.sEnt.internalAddress);
		}
	}
	
	public void CleanUpList(){
		RoomItem[] ri = serverListHolder.GetComponentsInChildren<RoomItem>(); 
		
		for(int i = 0; i < ri.Length; i++){
			ri[i].DestroyItem();
		}
	}
	
	public void UpdateList(){
		lcm.GetServerList();
	}
	
	public void FilterServerName(string filter){
		filterName = filter;
		UpdateList();
	}
}
