/*
 * One player's row in a room: it sets the displayed name and swaps the status icon sprite.
 */
using UnityEngine;
using TNet;

public class PlayerItem : MonoBehaviour {
	
	public UISprite statusIcon;
	public UILabel playername;
	public GameObject goPlayerName;
	public StatProgressBar[] spb;
	
	void Start () {
	}
	
	public void SetName(string name){
		playername.text = name;
	}
	
	public void Ready(){
		statusIcon.spriteName = "ready-icon";
	}
	
	public void Cancel(){
		statusIcon.spriteName = "not-ready-icon";
	}
	
	public void Host(){
		statusIcon.spriteName = "host-icon";
	}
	
	/// <summary>
	/// Passing true makes the row and its name active; false hides both.
	/// </summary>
	public void Hide(bool isHide){
		gameObject.SetActiveRecursively(isHide);
		goPlayerName.SetActiveRecursively(isHide);
		
	}
}
