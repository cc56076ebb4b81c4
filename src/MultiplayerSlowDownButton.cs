/*
 * On click, broadcasts a slow-down for the local player's id; each receiver then applies it to the
 * racer registered under that id.
 */
using UnityEngine;
using TNet;

public class MultiplayerSlowDownButton : MonoBehaviour	
{
	private TNObject tno;
	
	void Start () 
	{
		tno = GetComponent<TNObject>();
	}
	
	void OnClick()
	{
		if(LobbyConnectionManager.instance.isOnline)
		{
			tno.Send((byte)RFC.SlowDown,TNet.Target.All, TNManager.playerID);
		}
		else
		{
			tno.SendQuickly((byte)RFC.SlowDown,TNet.Target.All, TNManager.playerID);
		}
	}
	
	[TNet.RFC((byte)RFC.SlowDown)]
	private void SlowDown(int playerID)
	{
		// The racer is looked up by id and cast by type; any racer that is not a
		// MultiplayerController is treated as an OtherMultiplayerController.
		if(RaceData.GetRacerController(playerID) is MultiplayerController)
		{
			MultiplayerController p = (MultiplayerController)RaceData.GetRacerController(playerID);
			p.SlowDown();
		}
		else
		{
			OtherMultiplayerController p = (OtherMultiplayerController)RaceData.GetRacerController(playerID);
			p.SlowDown();
		}
	}
}
