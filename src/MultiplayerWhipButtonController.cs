/*
 * Shows the whip button's recharge and sends a burst to all players when tapped. Every client
 * applies the burst, but only the local player's own racer drains the charge and the count.
 */
using UnityEngine;
using TNet;

public class MultiplayerWhipButtonController : MonoBehaviour {
	public UISprite whipButtonBG;
	public UILabel whipCountLabel;
	public UITweener zeroWhipTween;
	
	private float t = 1f;
	private float hFactor = 0.285575f;
	private float speedMultiplier;
	
	private float constantS = 0.79f;
	private float constantB = 1;
	private int whipCount = 20;
	
	private MultiplayerController playerController;
	private TNObject tno;
	
	// Use this for initialization
	void Start () {
		tno = GetComponent<TNObject>();
		playerController = MultiplayerController.instance;
		whipCount = playerController.whipCount;
		// The charge refills at 1 / whipRecycleTime per second. With a recycle time of 5 seconds,
		// t rises by 0.2 each second from 0 to 1.
		speedMultiplier = 1f / playerController.whipRecycleTime;
		UpdateWhipCount();
	}
	
	// Update is called once per frame
	void Update () {
		whipButtonBG.color = new HSBColor(t * hFactor, constantS, constantB).ToColor();
		
		t = Mathf.Clamp01(t + Time.deltaTime * speedMultiplier);
		
		whipButtonBG.fillAmount = t;
		
		// Update stops itself once the charge is full, and a burst turns it back on.
		if(t == 1f){
			enabled = false;
		}
	}

	void OnClick(){
		if(whipCount > 0){
			if(LobbyConnectionManager.instance.isOnline){
				// Online games send over the reliable path and local ones quickly. Both send the
				// current charge t as the burst strength.
				tno.Send(8, Target.All, TNManager.playerID, t);// BURST WHIP
			} else {
				tno.SendQuickly(8, Target.All, TNManager.playerID, t);// BURST WHIP
			}
		}else{
			zeroWhipTween.Reset();
			zeroWhipTween.Play(true);
		}
	}
	
	private void UpdateWhipCount(){
		whipCountLabel.text = whipCount.ToString();
	}
	
	/// <summary>
	/// The burst's strength is the sender's whip charge, sent with the call.
	/// </summary>
	[RFC(8)]
	void Burst(int playerID, float whipCharge)
	{
		if(RaceData.GetRacerController(playerID) is MultiplayerController)
		{
			MultiplayerController myMC = (MultiplayerController)RaceData.GetRacerController(playerID);
			myMC.Burst(whipCharge);
			// Each burst lowers the local charge by 0.3, so 0.5 becomes 0.2 and 0.2 becomes 0.
			t = Mathf.Clamp01(t - 0.3f);
			
			whipCount--;
			UpdateWhipCount();
			
			enabled = true;
		}
		else
		{
			OtherMultiplayerController myOMC = (OtherMultiplayerController)RaceData.GetRacerController(playerID);
			myOMC.Burst(whipCharge);
		}
	}
}
