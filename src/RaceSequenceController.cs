/*
 * Runs the race phases. Start moves the camera to its first spot. SwitchCamToFront, called when
 * the intro ends, advances the camera, lowers the music, plays the first call and starts the race
 * 7.5 s later. StartRace releases the racers, opens the gate, starts the timer and shows the race
 * UI. Near and at the finish, the time scale is slowed, frozen and eased back.
 */
using System;
using System.Collections;
using UnityEngine;

public class RaceSequenceController : MonoBehaviour
{
	public UITweener raceUITween;

	public UITweener finishLineFlash;

	public Animation startingGateAnim;

	public RaceTimerController timerController;

	public AudioClip firstCallSound;

	public static RaceSequenceController instance;

	public static bool raceStarter = false;

	private void Start()
	{
		RaceSequenceController.instance = this;
		RaceCameraController.instance.ProceedToNext();
	}

	public void SwitchCamToFront()
	{
		RaceCameraController.instance.ProceedToNext();
		Sounds.BGMVolumeTo(0.2f);
		Sounds.Play(this.firstCallSound);
		// The delay uses scaled time, so a pause holds back the start.
		base.Invoke("StartRace", 7.5f);
	}

	private void StartRace()
	{
		RaceSequenceController.raceStarter = true;
		RacerController.StartRace();
		this.startingGateAnim["door"].speed = 2f;
		this.startingGateAnim.Play();
		this.timerController.enabled = true;
		this.raceUITween.Play(true);
	}

	public void PreFinishLine()
	{
		RaceCameraController.instance.FinishLineView();
		int placeIndex = RacerController.racersPlace.IndexOf(PlayerController.instance);
		this.raceUITween.Play(false);
		// Places 0 to 2 in the sorted list are the top three, and they get the slower motion.
		if (placeIndex < 3)
		{
			TimeScaleController.instance.SetTimeScale(0.2f);
		}
		else
		{
			TimeScaleController.instance.SetTimeScale(0.5f);
		}
	}

	public void PlayerFinishLine()
	{
		base.StartCoroutine(this.PauseAndFlash());
	}

	public IEnumerator PauseAndFlash()
	{
		TimeScaleController.instance.SetTimeScale(0f);
		this.finishLineFlash.Play(true);
		// At time scale 0, scaled time does not advance, so the two-second hold is measured in
		// real time.
		float pauseEndTime = Time.realtimeSinceStartup + 2f;
		while (Time.realtimeSinceStartup < pauseEndTime)
		{
			yield return 0;
		}
		Application.CaptureScreenshot("screenshot.png");
		TimeScaleController.instance.EaseTimeScale(1f, 0.02f);
		yield break;
	}
}
