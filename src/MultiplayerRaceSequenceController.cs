/*
 * Runs the start and finish beats of the race. SwitchCamToFront reports readiness to the host or,
 * in debug, calls InitStart directly. InitStart advances the camera, lowers the music, plays the
 * call and starts the gate, racers and timer 7.5 s later. PreFinishLine switches to the finish
 * view, and PauseAndFlash freezes time for two real seconds, captures a screenshot and eases time
 * back.
 */
using UnityEngine;
using TNet;
using System.Collections;

public class MultiplayerRaceSequenceController : MonoBehaviour
{
	public UITweener raceUITween;
	public UITweener finishLineFlash;

	public Animation startingGateAnim;
	public AudioClip firstCallSound;
	public RaceTimerController timerController;
	
	public static MultiplayerRaceSequenceController instance;
	
	public static bool raceStarter = false;
	
	public bool isDebug = false;
	
	private int playerCompleteCount;
	private TNObject tno;
	
	void Start()
	{
		tno = GetComponent<TNObject>();
		playerCompleteCount = 1;
		instance = this;
		raceStarter = false;
		// This first camera advance moves the sequence index to 0.
		MultiplayerRaceCameraController.instance.ProceedToNext();
	}
	
	void OnDisable()
	{
		instance = null;
		raceStarter = false;
	}
	
	public void InitStart()
	{
		MultiplayerRaceCameraController.instance.ProceedToNext();
		Sounds.BGMVolumeTo(0.2f);
		Sounds.Play(firstCallSound);
		Invoke("StartRace", 7.5f);
	}
	
	public void SwitchCamToFront()
	{
		if(isDebug)
		{
			InitStart();
		}
		else
		{
		GameNetworkManager.tno.Send((byte)RFC.Ready, TNet.Target.Host, TNManager.playerID);
		}
	}
	
	private void StartRace()
	{
		raceStarter = true;
		raceUITween.Play(true); 
		RacerController.StartRace();
		
		startingGateAnim["door"].speed = 2.0f;
		startingGateAnim.Play();
		
		timerController.enabled = true;
	}
	
	public void PreFinishLine()
	{
		MultiplayerRaceCameraController.instance.FinishLineView();
		raceUITween.Play(false);
	}
	
	public void PlayerFinishLine()
	{
		
	}
	
	public System.Collections.IEnumerator PauseAndFlash()
	{
		TimeScaleController.instance.SetTimeScale(0.0f);
		finishLineFlash.Play(true);
		float pauseEndTime = Time.realtimeSinceStartup + 2f;
		// Real time is used because a time scale of 0 would stall scaled waits.
		while (Time.realtimeSinceStartup < pauseEndTime)
		{
			yield return 0;
		}
		Application.CaptureScreenshot("screenshot.png");
		TimeScaleController.instance.EaseTimeScale(1f,0.02f);
	}
}
