/*
 * Shows each racer in turn before the race, then hands over to the race sequence. Start schedules
 * LoadNewRacer every introInterval seconds, one call per racer in RaceData, and schedules
 * StartRace after the last one. Each load turns the display horse, applies the racer's textures,
 * slides in the names and re-enables Update, which grows the six stat bars over one second.
 * RaceData.racers must already be filled when Start runs, and horseAngles needs an entry for each
 * racer.
 */
using System;
using UnityEngine;

public class RaceIntroController : MonoBehaviour
{
	public UISprite burst;

	public UISprite starter;

	public UISprite competitor;

	public UISprite leader;

	public UISprite closer;

	public UISprite endurance;

	public UILabel playerandHorseName;

	public Renderer horse;

	public Renderer saddle;

	public GameObject horseObject;

	public UITweener raceIntroTween;

	public UITweener namesSlideIn;

	public UITweener namesFadeOut;

	public UITweener namesBGFadeOut;

	public UIStretchBasedOnLabel nameBgAdjuster;

	public float[] horseAngles;

	public Animation horseAnimation;

	public static RaceIntroController instance;

	private int currentRacerIndex;

	private float t;

	private float statsSpeed = 1f;

	/// <summary>
	/// Example: 8 racers at 3 s gives loads at 0, 3, …, 21 s and StartRace at 24 s.
	/// </summary>
	private float introInterval = 3f;

	private Transform horseTransform;

	private float burstFactor;

	private float starterFactor;

	private float competitorFactor;

	private float leaderFactor;

	private float closerFactor;

	private float enduranceFactor;

	private void Start()
	{
		RaceIntroController.instance = this;
		base.enabled = false;
		this.currentRacerIndex = -1;
		this.horseTransform = this.horseObject.transform;
		for (int i = 0; i < RaceData.racers.Count; i++)
		{
			// The Invoke delays use scaled time, so pausing also holds the intro.
			base.Invoke("LoadNewRacer", i * this.introInterval);
		}
		base.Invoke("StartRace", RaceData.racers.Count * this.introInterval);
	}

	private void LoadNewRacer()
	{
		this.currentRacerIndex++;
		this.t = 0f;
		base.enabled = true;
		Vector3 eulerAngles = this.horseTransform.eulerAngles;
		this.horseTransform.eulerAngles = new Vector3(eulerAngles.x, this.horseAngles[this.currentRacerIndex], eulerAngles.z);
		this.horseAnimation["idle"].time = UnityEngine.Random.Range(0f, this.horseAnimation["idle"].length);
		this.horse.material.mainTexture = RaceData.racers[this.currentRacerIndex].horseTexture;
		this.saddle.material.mainTexture = RaceData.racers[this.currentRacerIndex].saddleTexture;
		// Stats are scaled by 0.01, so a stat of 45 becomes a bar target of 0.45.
		this.burstFactor = RaceData.racers[this.currentRacerIndex].stats.burst * 0.01f;
		this.starterFactor = RaceData.racers[this.currentRacerIndex].stats.starter * 0.01f;
		this.competitorFactor = RaceData.racers[this.currentRacerIndex].stats.competitor * 0.01f;
		this.leaderFactor = RaceData.racers[this.currentRacerIndex].stats.leader * 0.01f;
		this.closerFactor = RaceData.racers[this.currentRacerIndex].stats.closer * 0.01f;
		this.enduranceFactor = RaceData.racers[this.currentRacerIndex].stats.endurance * 0.01f;
		this.playerandHorseName.text = RaceData.racers[this.currentRacerIndex].playerName + "\n" + RaceData.racers[this.currentRacerIndex].horseName;
		this.nameBgAdjuster.UpdateStretch();
		// Resetting before playing makes the name tweens run from the start for each racer.
		this.namesSlideIn.Reset();
		this.namesFadeOut.Reset();
		this.namesBGFadeOut.Reset();
		this.namesSlideIn.Play(true);
		this.namesFadeOut.Play(true);
		this.namesBGFadeOut.Play(true);
	}

	public void StartRace()
	{
		// Also called early to skip the intro; cancelling keeps the pending calls from running
		// afterwards, and a second call after the intro horse is hidden does nothing.
		if (!this.horseObject.activeSelf)
		{
			return;
		}
		base.CancelInvoke("StartRace");
		base.CancelInvoke("LoadNewRacer");
		RaceSequenceController.instance.SwitchCamToFront();
		this.horseObject.SetActive(false);
		this.raceIntroTween.Play(true);
	}

	private void Update()
	{
		this.t += Time.deltaTime * this.statsSpeed;
		// The fill is factor times t, so each bar reaches its stat fraction when t hits 1. Stats
		// of 100 or more show a full bar.
		this.burst.fillAmount = Mathf.Clamp01(this.burstFactor * this.t);
		this.starter.fillAmount = Mathf.Clamp01(this.starterFactor * this.t);
		this.competitor.fillAmount = Mathf.Clamp01(this.competitorFactor * this.t);
		this.leader.fillAmount = Mathf.Clamp01(this.leaderFactor * this.t);
		this.closer.fillAmount = Mathf.Clamp01(this.closerFactor * this.t);
		this.endurance.fillAmount = Mathf.Clamp01(this.enduranceFactor * this.t);
		if (this.t >= 1f)
		{
			base.enabled = false;
		}
	}

	private void RandomizeArray()
	{
		// Shuffles in place by swapping each slot with a random slot at or after it. The exclusive
		// upper bound keeps the pick inside the array.
		for (int i = 0; i < this.horseAngles.Length; i++)
		{
			this.Swap(this.horseAngles, i, UnityEngine.Random.Range(i, this.horseAngles.Length));
		}
	}

	private void Swap(float[] arr, int id1, int id2)
	{
		float temp = arr[id1];
		arr[id1] = arr[id2];
		arr[id2] = temp;
	}
}
