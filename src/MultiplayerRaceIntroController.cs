/*
 * Plays a timed introduction of every racer, then requests the race start. Each racer in turn
 * appears on a display horse with its textures, names and six stat bars that fill over about a
 * second. Start schedules one LoadNewRacer per racer at three-second spacing and a StartRace after
 * the last one. Update runs only while the bars fill and disables itself when they are done. The
 * skip button can also call StartRace early through the static instance.
 */
using UnityEngine;

public class MultiplayerRaceIntroController : MonoBehaviour 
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
	
	private float statsSpeed = 1f;
	private int currentRacerIndex;
	private float t = 0;
	
	private Transform horseTransform;
	
	private float burstFactor;
	private float starterFactor;
	private float competitorFactor;
	private float leaderFactor;
	private float closerFactor;
	private float enduranceFactor;

	private float introInterval = 3.0f;
	
	public static MultiplayerRaceIntroController instance;

	void Start ()
	{
		instance = this;
		// Disabled until the first racer loads, so Update does not fill bars before there is data.
		enabled = false;
		currentRacerIndex = -1;
		
		horseTransform = horseObject.transform;
		
		for(int i = 0; i < RaceData.racers.Count; i++)
		{
			// Racer i loads at i × 3 s; with 4 racers, loads happen at 0, 3, 6 and 9 s, and
			// StartRace at 12 s.
			Invoke("LoadNewRacer",i * introInterval);
		}
		
		Invoke("StartRace", RaceData.racers.Count * introInterval);
	}
	
	private void LoadNewRacer()
	{
		// The index also picks from horseAngles, so horseAngles needs at least as many entries as
		// there are racers.
		currentRacerIndex++;
		t = 0;
		enabled = true;
		Vector3 curAngle = horseTransform.eulerAngles;
		horseTransform.eulerAngles = new Vector3(curAngle.x, horseAngles[currentRacerIndex],curAngle.z);
		
		// A random idle start time keeps each horse shown from beginning its animation at the same
		// frame.
		horseAnimation["idle"].time = Random.Range(0,horseAnimation["idle"].length);
		
		horse.material.mainTexture = RaceData.racers[currentRacerIndex].horseTexture;
		saddle.material.mainTexture = RaceData.racers[currentRacerIndex].saddleTexture;
		
		// Stats are scaled by 0.01, so a stat of 100 fills its bar at t = 1 and a stat of 50 is
		// half full at that point.
		burstFactor = RaceData.racers[currentRacerIndex].stats.burst * 0.01f;
		starterFactor = RaceData.racers[currentRacerIndex].stats.starter * 0.01f;
		competitorFactor = RaceData.racers[currentRacerIndex].stats.competitor * 0.01f;
		leaderFactor = RaceData.racers[currentRacerIndex].stats.leader * 0.01f;
		closerFactor = RaceData.racers[currentRacerIndex].stats.closer * 0.01f;
		enduranceFactor = RaceData.racers[currentRacerIndex].stats.endurance * 0.01f;
		
		playerandHorseName.text = RaceData.racers[currentRacerIndex].playerName + "\n" + RaceData.racers[currentRacerIndex].horseName;
		nameBgAdjuster.UpdateStretch();
		
		// Tweens are reset before they play so each racer's names slide in again from the start.
		namesSlideIn.Reset();
		namesFadeOut.Reset();
		namesBGFadeOut.Reset();
		
		namesSlideIn.Play(true);
		namesFadeOut.Play(true);
		namesBGFadeOut.Play(true);
	}
	
	public void StartRace()
	{
		// Cancelling pending invokes lets the skip button and the timer share this method; the
		// intro horse is hidden by the first call, so a second one sends no second Ready.
		if(!horseObject.activeSelf) return;
		CancelInvoke("StartRace");
		CancelInvoke("LoadNewRacer");
		// Sends the ready message, or starts locally in debug, before the display horse is hidden.
		MultiplayerRaceSequenceController.instance.SwitchCamToFront();
		horseObject.SetActive(false); 
		raceIntroTween.Play(true);
	}
	
	private void Update()
	{
		// With statsSpeed at 1, t counts seconds since the racer loaded; from t = 1 the bars hold
		// their final fraction.
		t += Time.deltaTime * statsSpeed;
		
		burst.fillAmount = Mathf.Clamp01(burstFactor * t);
		starter.fillAmount = Mathf.Clamp01(starterFactor * t);
		competitor.fillAmount = Mathf.Clamp01(competitorFactor * t);
		leader.fillAmount = Mathf.Clamp01(leaderFactor * t);
		closer.fillAmount = Mathf.Clamp01(closerFactor * t);
		endurance.fillAmount = Mathf.Clamp01(enduranceFactor * t);
		
		if(t >= 1.0f)
		{
			enabled = false;
		}
	}
	
	private void RandomizeArray()
	{
		for(int i = 0; i < horseAngles.Length ; i++)
		{
			Swap(horseAngles,i,Random.Range(i,horseAngles.Length));
		}
	}
	
	private void Swap(float[] arr, int id1, int id2)
	{
		float temp = arr[id1];
		arr[id1] = arr[id2];
		arr[id2] = temp;
	}
}
