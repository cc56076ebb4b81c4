/*
 * Drives a training run in which the player taps on-screen buttons to push a horse along a path.
 * Start clears the static run flags, skins the horse and jockey from saved user data outside the
 * editor, and asks for the dominant hand, which picks the first active button. Once gameStart is
 * set, a repeating tick decays boosts back to the base speed, SpeedBoost raises it, and the
 * current speed picks the animations, gallop pitch and particles. Reaching distance 30 or running
 * out of time ends the run once and opens the results screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class QWOPController : MonoBehaviour {

	public bool isDebugMode;
	public bool isLeftHanded;

	public TrainingResultController resultController;
	public static bool gameEnded;

	public GameObject startGObj;
	public Transform theButtons;
	public Transform followPoint;
	public Transform horsePlayer;
	public Animation horseAnimation;
	public Animation jockeyAnimation;
	public QWOPCamera qwopCamera;
	public GameObject trainingUIPanel;
	public UISpriteAnimation trainingSliderThumbAnim;

	public ParticleController particleController;
	public RaceHorseSoundsController raceHorseSoundsController;
	
	public int startIndex;
	public int endIndex;

	private float speed = 0.08f;
	private float horseSpeed;
	private bool followStart;

	private int boostSpeed = 3;
	private int boostLimit;

	private string currWhipPlaying = "whip1";
	private string whipAnimName = "whip";

	public static bool gameStart = false;


	void EnableLeftHand ()
	{
		isLeftHanded = true;
		ShowButton ();
	}

	void DisableLeftHand ()
	{
		isLeftHanded = false;
		ShowButton ();
	}

	void ShowHandPlacementDialog ()
	{
		GameObject theCanvas = GameObject.Find ("UI Root (2D)");
		string name		= string.Empty;
		string message	= "Please indicate your dominant hand?";
		
		DSGlobals.ShowDialogBox (theCanvas, this.gameObject, "EnableLeftHand", "DisableLeftHand", "Left", "Right", name, message, DialogBox.Dialogs.YesNo);
	}

	void Start ()
	{
		// These flags and starPoints are static, so they keep their values across a scene reload;
		// clearing them here stops a finished run from ending the new one at once.
		QWOPController.gameStart = false;
		QWOPController.gameEnded = false;

		if (!Application.isEditor)
		{
			PopulateData ();
		}

		ShowHandPlacementDialog ();

		TrainingResultController.starPoints = 0;
	}

	/**
	 * This is only called when not on editor mode.
	 * On Editor mode, the data is defaulted to the value defined in the inspector.
	 */
	void PopulateData ()
	{
		Dictionary<string, string> userInfo = DQData.getUdata();

		string jkJacket = string.Empty;
		string jkColor = string.Empty;
		string jkGender = string.Empty;

		// A missing key leaves the out value null. Null concatenates as an empty string in the
		// texture path and never equals Female, so the cylinder stays hidden.
		userInfo.TryGetValue ("jockeyJacket", out jkJacket);
		userInfo.TryGetValue ("jockeyColor", out jkColor);
		userInfo.TryGetValue ("jockeyGender", out jkGender);

		Texture horseTexture, jockeyTexture;

		horseTexture	= Resources.Load ("horse textures/" + SelectedHorse.data.skin.ToString()) as Texture;
		jockeyTexture	= Resources.Load ("jockey textures/jock" + jkJacket + "/" + jkColor) as Texture;

		horsePlayer.FindChild ("Child/horse/Horse_001").GetComponent<Renderer>().material.mainTexture = horseTexture;
		horsePlayer.FindChild ("Child/jockey/jockey").GetComponent<Renderer>().material.mainTexture = jockeyTexture;
		if (jkGender == "Female")
			horsePlayer.FindChild ("Child/jockey/Cylinder").gameObject.SetActive (true);
		else
			horsePlayer.FindChild ("Child/jockey/Cylinder").gameObject.SetActive (false);
	}

	void StartGame ()
	{
		QWOPController.gameStart = true;
		TrainingTimer.startTime = true;
		trainingSliderThumbAnim.enabled = true;
	}
	
	void Update ()
	{
		if (QWOPController.gameStart) {	
			MoveHorse ();
			CheckIfGameEnded ();
			ChangeAnimation ();
		}
	}
	
	void ShowButton ()
	{
		// Left-handed players start from the first child and right-handed players from the last.
		// Only that start button is switched to its Active state.
		if (isLeftHanded) {
			startIndex	= 0;
			endIndex	= theButtons.childCount - 1;
		} else {
			startIndex	= theButtons.childCount - 1;
			endIndex	= 0;
		}
		
		Transform first	= theButtons.GetChild(startIndex);
		first		.FindChild("Active").gameObject.SetActive(true);
		first		.FindChild("Inactive").gameObject.SetActive(false);

		if (Application.isEditor && isDebugMode) {	//enable key buttons on Editor
			foreach (Transform t in theButtons) {
				t.position = new Vector3 (0f, t.position.y, t.position.z);
			}
		}
	}

	void MoveHorse ()
	{
		// followStart lets the speed setup run only on the first started frame. horseSpeed then
		// caches the path speed for ChangeAnimation.
		if (!followStart)	HorseSpeedInvoke();

		horseSpeed = horsePlayer.GetComponent<MegaShapeFollow> ().speed;
	}

	void HorseSpeedInvoke ()
	{
		horsePlayer.GetComponent<MegaShapeFollow> ().speed = speed;
		// The first tick comes 0.1s after start, then every 0.5s until CheckIfGameEnded cancels
		// it. Pitch starts at zero until ChangeAnimation raises it.
		InvokeRepeating ("UpdateSpeed", 0.1f, 0.5f);
		raceHorseSoundsController.gallopSource.pitch = 0f;
		raceHorseSoundsController.gallopSource.Play();
		raceHorseSoundsController.StartGallop();

		followStart = true;
	}

	void UpdateSpeed()
	{
		float speedValue = horsePlayer.GetComponent<MegaShapeFollow> ().speed;
		// A boosted speed drops by twice the base per tick, clamped at the base, but only once
		// boostLimit has run out. Example: a boost to 0.40 sets boostLimit to 3; ticks one to
		// three only count it down, tick four gives 0.24 and tick five gives 0.08.
		float decaySpeed = speedValue - (speed * 2);

		if (speedValue > speed) {
			if(boostLimit <= 0){
				if (decaySpeed < speed){
					decaySpeed = speed;
				}

				horsePlayer.GetComponent<MegaShapeFollow> ().speed = decaySpeed;
			}
		} else {
			horsePlayer.GetComponent<MegaShapeFollow> ().speed = speed;
		}

		if(boostLimit > 0){
			boostLimit--;
		}
	}

	void CheckIfGameEnded()
	{
		//When distance > 36, set the speed to zero and stop the speed ticks.
		if (horsePlayer.GetComponent<MegaShapeFollow>().distance > 36f)
		{
			CancelInvoke ("UpdateSpeed");
			horsePlayer.GetComponent<MegaShapeFollow>().speed = 0f;
		}
	
		if (horsePlayer.GetComponent<MegaShapeFollow> ().distance >= 30f && QWOPController.gameStart) {
			qwopCamera.detachCamera = true;

			// ShowResults must run before gameEnded is set, because it does nothing once the flag
			// is true.
			if(!gameEnded){
				ShowResults ();
				QWOPController.gameEnded = true;
				this.gameObject.GetComponent<TrainingStarController>().isGameEnded = true;
				TrainingTimer.startTime = false;
			}
		}

		if (TrainingTimer.timeLeft <= 0f && ! gameEnded) {
			ShowResults ();
			QWOPController.gameEnded = true;
			this.gameObject.GetComponent<TrainingStarController>().isGameEnded = true;
			TrainingTimer.startTime = false;
		}
	}

	void ShowResults ()
	{
		if(! gameEnded){
		
			resultController.Show();
			
			if(Application.isEditor){
				resultController.AddData("Jessie Pinkman", TrainingTimer.timeLeft);
			} else {
				resultController.AddData(SelectedHorse.data.name, TrainingTimer.timeLeft);
			}
			
			QWOPController.gameEnded = true;
			this.gameObject.GetComponent<TrainingStarController>().isGameEnded = true;
			trainingUIPanel.GetComponent<TweenAlpha>().Play(true);
		}
	}

	void HideTrainingUI (TweenAlpha obj)
	{
		obj.gameObject.SetActive(false);
	}

	public void SpeedBoost ()
	{
		// Boosts count only while followPoint's distance is below 30. Each tap adds the base 0.08
		// only while the speed is below 1.28, so from 1.20 one tap gives 1.28 and later taps add
		// nothing until it decays. Every tap resets boostLimit to 3 ticks.
		if (followPoint.GetComponent<MegaShapeFollow> ().distance < 30f) {
			float currentSpeed = horsePlayer.GetComponent<MegaShapeFollow> ().speed;
			float newSpeed = currentSpeed + speed;
			if(horsePlayer.GetComponent<MegaShapeFollow> ().speed < 1.28f){	//stop increasing the speed once it reaches 1.28
				horsePlayer.GetComponent<MegaShapeFollow> ().speed = newSpeed;
			}
			boostLimit = boostSpeed;
			
			if(horseAnimation.IsPlaying("gallop")){
				Whip();
			}
		}
	}
	
	void Whip ()
	{		
		// Random.Range with ints excludes its upper bound, so this picks whip1 or whip2. The clip
		// replays once in SecondaryWhip after its length plus 0.1s, and then ContinueJockeyGallop
		// returns the jockey to gallop.
		currWhipPlaying = whipAnimName + Random.Range (1, 3).ToString ();
		
		jockeyAnimation.CrossFade(currWhipPlaying);
		Invoke ("SecondaryWhip", jockeyAnimation [currWhipPlaying].length + 0.1f);

		raceHorseSoundsController.whipSource.Play();
		raceHorseSoundsController.Whip();
	}

	void SecondaryWhip ()
	{
		jockeyAnimation.Play(currWhipPlaying);
		Invoke ("ContinueJockeyGallop", jockeyAnimation [currWhipPlaying].length + 0.1f);
	}

	void ContinueJockeyGallop ()
	{
		jockeyAnimation.CrossFade("gallop");
		// Copying the horse's gallop time keeps the jockey's stride in step with the horse.
		jockeyAnimation["gallop"].time = horseAnimation ["gallop"].time;
	}
	
	//	below 0.08 : idle
	//	0.08 : walk
	//	above 0.081 : trot
	//	above 0.64 : gallop
	void ChangeAnimation ()
	{
		// Gallop plays at the speed itself and trot at speed plus 0.8, so 0.40 gives 1.2. Pitch is
		// speed plus 0.5. At exactly 0.081 or 0.64, or from 1.44 up, no branch matches and the
		// previous animation carries on.
		if (horseSpeed > 0.64f && horseSpeed < 1.44f) {
			horseAnimation.CrossFade ("gallop");
			horseAnimation["gallop"].speed = horseSpeed;

			raceHorseSoundsController.gallopSource.pitch = horseSpeed + 0.5f;

			// No jockey gallop is queued while a whip clip plays, so the whip is not cut off.
			if(!jockeyAnimation.IsPlaying( currWhipPlaying )){
				jockeyAnimation.CrossFadeQueued("gallop",0.2f,QueueMode.CompleteOthers);
				jockeyAnimation["gallop"].speed = horseSpeed;
			}
		} else if (horseSpeed > 0.081f && horseSpeed < 0.64f) {
			horseAnimation.CrossFade ("trot");
			jockeyAnimation.CrossFade("trot");
			horseAnimation["trot"].speed = horseSpeed + 0.8f;
			jockeyAnimation["trot"].speed = horseSpeed + 0.8f;
			raceHorseSoundsController.gallopSource.pitch = horseSpeed + 0.5f;
		} else if (horseSpeed >= 0.08f && horseSpeed < 0.081f) {
			horseAnimation.CrossFade ("walk");
			jockeyAnimation.CrossFade("walk");

			raceHorseSoundsController.gallopSource.pitch = horseSpeed + 0.5f;
		} else if (horseSpeed < 0.08f) {
			horseAnimation.CrossFade ("idle");
			jockeyAnimation.CrossFade("idle");

			raceHorseSoundsController.StopGallop();
		}

		if (horseSpeed > 0.081f) {
			if (!particleController.particle.gameObject.activeSelf) {
				particleController.Play();
				particleController.particle.Play ();

			}
		} else {
			if (particleController.particle.gameObject.activeSelf) {
				particleController.Stop ();
			}
		}
	}

}
