/*
 * Runs a swipe-driven horse training run. While gameStart is set, each frame moves the horse along
 * a MegaShapeFollow path, checks for the finish or a time-out, and picks a walk, trot, gallop or
 * idle animation from the current speed. A repeating 0.5 s timer pulls the speed back toward a
 * base of 0.08, and SpeedBoost raises it; SWIPEControl calls SpeedBoost when the end button is
 * clicked. ShowButton places the button row at one of ten preset x positions and resets which
 * button is active. The static gameStart and gameEnded flags are shared with SWIPEControl and are
 * reset in Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class SWIPEController : MonoBehaviour
{
	public bool isDebugMode, isLeftHanded;
	public static bool gameStart = false;
	public static bool gameEnded;
	public TrainingResultController resultController;
	
	public Transform theButtons, followPoint, horsePlayer;
	public Animation horseAnimation, jockeyAnimation;
	public SWIPECamera swipeCamera;
	public GameObject trainingUIPanel;
	public UISpriteAnimation trainingSliderThumbAnim;
	public ParticleController particleController;
	public RaceHorseSoundsController raceHorseSoundsController;
	
	public int startIndex, endIndex;
	private float horseSpeed;
	private bool followStart;
	/// <summary>
	/// This is the base speed, and the thresholds in ChangeAnimation and SpeedBoost are multiples
	/// of it: 8x is 0.64, 16x is 1.28 and 18x is 1.44.
	/// </summary>
	private float speed = 0.08f;
	/// <summary>
	/// Holds the number of remaining UpdateSpeed ticks during which the slowdown is held off. Each
	/// boost sets it to boostSpeed, and it drops by one per tick.
	/// </summary>
	private int boostLimit;
	private int boostSpeed = 3;
	
	/// <summary>
	/// Holds the whip clip last started, so ChangeAnimation can avoid overriding it and
	/// SecondaryWhip can replay it.
	/// </summary>
	private string currWhipPlaying = "whip1";
	private string whipAnimName = "whip";
	
	public float buttonPosition;
	
	void Start ()
	{
		gameStart = false;
		gameEnded = false;
		// Outside the editor, the textures and the jockey's look come from user data; in the
		// editor the scene's defaults stay.
		if(!Application.isEditor)
		{
			PopulateData();
		}
		
		TrainingResultController.starPoints = 0;
		ShowButton();
	}
	
	void PopulateData ()
	{
		Dictionary<string, string> uData = DQData.getUdata();
		string jockeyJacket = string.Empty;
		string jockeyColor = string.Empty;
		string jockeyGender = string.Empty;
		// A missing key sets its out value to null, so a missing gender falls into the else branch
		// below.
		uData.TryGetValue("jockeyJacket", out jockeyJacket);
		uData.TryGetValue("jockeyColor", out jockeyColor);
		uData.TryGetValue("jockeyGender", out jockeyGender);
		
		Texture horseTexture = Resources.Load("horse textures/" + SelectedHorse.data.skin) as Texture;
		Texture jockeyTexture = Resources.Load("jockey textures/jock" + jockeyJacket + "/" + jockeyColor) as Texture;
		
		horsePlayer.FindChild("Child/horse/Horse_001").GetComponent<Renderer>().material.mainTexture = horseTexture;
		horsePlayer.FindChild("Child/jockey/jockey").GetComponent<Renderer>().material.mainTexture = jockeyTexture;
		
		if(jockeyGender == "Female")
		{
			horsePlayer.FindChild("Child/jockey/Cylinder").gameObject.SetActive(true);
		}
		else
		{
			horsePlayer.FindChild("Child/jockey/Cylinder").gameObject.SetActive(false);
		}
		
	}
	
	void StartGame ()
	{
		gameStart = true;
		TrainingTimer.startTime = true;
		trainingSliderThumbAnim.enabled = true;
	}
	
	void Update ()
	{
		if(gameStart)
		{
			MoveHorse();
			CheckIfGameEnded();
			ChangeAnimation();
		}
	}
	
	public void ShowButton()
	{
		if(!gameEnded)
		{
			// Picks one of ten preset x offsets; once the run has ended, the row is placed at 0
			// instead.
			float newButtonPosition = NewButtonPosition();
			buttonPosition = newButtonPosition;
			Debug.Log("New Random position: " + newButtonPosition);
		}
		else
		{
			buttonPosition = 0f;
		}
		
		
		// Left-handed play starts on child 0 and ends on child 1, and right-handed play is the
		// reverse. SWIPEControl boosts only when the end button is clicked.
		if(isLeftHanded)
		{
			startIndex = 0;
			endIndex = 1;
		}
		else
		{
			startIndex = 1;
			endIndex = 0;
		}
		Transform startButton = theButtons.GetChild(startIndex);
		startButton.FindChild("Active").gameObject.SetActive(true);
	    startButton.FindChild("Inactive").gameObject.SetActive(false);
		Transform endButton = theButtons.GetChild(endIndex);
		endButton.FindChild("Active").gameObject.SetActive(false);
		endButton.FindChild("Inactive").gameObject.SetActive(true);
		
		// Only x changes; each button keeps its own y and z.
		foreach(Transform buttonTransform in theButtons)
		{
			buttonTransform.position = new Vector3(buttonPosition, buttonTransform.position.y, buttonTransform.position.z);
		}
	}
	
	public static float NewButtonPosition()
	{
		// Range(0, 10) returns 0 to 9, one case each.
		int range = Random.Range(0, 10);
		float outCome = 0f;
		
		// The ten values form five pairs mirrored about 0, and each is equally likely, so left and
		// right offsets come up equally often.
		switch(range)
		{
		case 0:
			outCome = -1f;
			break;
		case 1:
			outCome = -0.02f;
			break;
		case 2:
			outCome = 0.02f;
			break;
		case 3:
			outCome = -0.573f;
			break;
		case 4:
			outCome = 0.573f;
			break;
		case 5:
			outCome = -0.968f;
			break;
		case 6:
			outCome = 0.968f;
			break;
		case 7:
			outCome = -0.773f;
			break;
		case 8:
			outCome = 0.773f;
			break;
		case 9:
			outCome = 1f;
			break;
		}
		
		return outCome;
	}
	
	
	void MoveHorse ()
	{
		// followStart makes this a one-time step. On the first frame of the run it sets the base
		// speed and starts the slowdown timer and the gallop sound.
		if(!followStart)
		{
			HorseSpeedInvoke();
		}
		
		// ChangeAnimation uses this cached speed later in the same Update.
		horseSpeed = horsePlayer.GetComponent<MegaShapeFollow>().speed;
	}
	
	void HorseSpeedInvoke ()
	{
		horsePlayer.GetComponent<MegaShapeFollow>().speed = speed;
		// UpdateSpeed first runs 0.1 s after this call, then every 0.5 s until CheckIfGameEnded
		// cancels it.
		InvokeRepeating("UpdateSpeed", 0.1f, 0.5f);
		// The pitch starts at 0 and is raised by ChangeAnimation once the speed is in the walk
		// band or above.
		raceHorseSoundsController.gallopSource.pitch = 0f;
		raceHorseSoundsController.gallopSource.Play();
		raceHorseSoundsController.StartGallop();
		followStart = true;
	}
	
	void UpdateSpeed ()
	{
		float currentSpeed = horsePlayer.GetComponent<MegaShapeFollow>().speed;
		// Each tick removes twice the base speed but never drops below the base. For example, 0.40
		// becomes 0.24, then 0.08, and stays there. No slowdown happens while boostLimit is above
		// 0.
		float tempSpeed = currentSpeed - (speed * 2);
		
		if(currentSpeed > speed)
		{
			if(boostLimit <= 0)
			{
				if(tempSpeed < speed)
				{
					tempSpeed = speed;
				}
				horsePlayer.GetComponent<MegaShapeFollow>().speed = tempSpeed;
			}
		}
		else
		{
			// A speed at or below the base is pushed back up to the base.
			horsePlayer.GetComponent<MegaShapeFollow>().speed = speed;
		}
		
		// This counts down on every tick, so a boost of 3 holds the speed for three ticks, about
		// 1.5 s.
		if(boostLimit > 0)
		{
			boostLimit--;
		}
	}
	
	void CheckIfGameEnded ()
	{
		// Past 36 units the horse stops and the timer is cancelled. This check keeps running after
		// gameEnded, because Update only tests gameStart.
		if(horsePlayer.GetComponent<MegaShapeFollow>().distance > 36f)
		{
			CancelInvoke("UpdateSpeed");
			horsePlayer.GetComponent<MegaShapeFollow>().speed = 0f;
		}
		
		// Reaching 30 units detaches the camera and ends the run once, while the horse keeps
		// moving until it passes 36.
		if(horsePlayer.GetComponent<MegaShapeFollow>().distance >= 30f && gameStart)
		{
			swipeCamera.detachCamera = true;
			
			if(!gameEnded)
			{
				// ShowResults must run before gameEnded is set, because it does nothing once
				// gameEnded is already true.
				ShowResults();
				gameEnded = true;
				gameObject.GetComponent<TrainingStarController>().isGameEnded = true;
				TrainingTimer.startTime = false;
			}
		}
		
		// A time-out ends the run the same way if the finish was not reached first.
		if(TrainingTimer.timeLeft <= 0f && !gameEnded)
		{
			ShowResults();
			gameEnded = true;
			gameObject.GetComponent<TrainingStarController>().isGameEnded = true;
			TrainingTimer.startTime = false;
		}
	}
	
	void ShowResults ()
	{
		if(!gameEnded)
		{
			resultController.Show();
			
			if(Application.isEditor)
			{
				// In the editor a fixed name is sent instead of the selected horse's name.
				resultController.AddData("Jessie Pinkman", TrainingTimer.timeLeft);
			}
			else
			{
				resultController.AddData(SelectedHorse.data.name, TrainingTimer.timeLeft);
			}
			
			gameEnded = true;
			gameObject.GetComponent<TrainingStarController>().isGameEnded = true;
			
			trainingUIPanel.GetComponent<TweenAlpha>().Play(true);
		}
	}
	
	void HideTrainingUI (TweenAlpha obj)
	{
		(obj).gameObject.SetActive(false);
	}
	
	public void SpeedBoost ()
	{
		// A boost works only while the follow point is below 30 units. The speed rises by one base
		// step while it is below 16x base, so it can end just above that cap: 1.26 becomes 1.34.
		if(followPoint.GetComponent<MegaShapeFollow>().distance < 30f)
		{
			float tempSpeed = horsePlayer.GetComponent<MegaShapeFollow>().speed + speed;
			if(horsePlayer.GetComponent<MegaShapeFollow>().speed < (speed * 16))
			{
				horsePlayer.GetComponent<MegaShapeFollow>().speed = tempSpeed;
			}
			// Every boost resets the three-tick hold, even when the cap stopped the increase.
			boostLimit = boostSpeed;
			
			if(horseAnimation.IsPlaying("gallop"))
			{
				Whip ();
			}
		}
	}
	
	void Whip ()
	{
		// Random.Range with ints 1 and 3 gives 1 or 2, so the clip is whip1 or whip2.
		currWhipPlaying = whipAnimName + Random.Range(1,3);
		jockeyAnimation.CrossFade(currWhipPlaying);
		// Plays a chain of clips: the whip, then the whip again in SecondaryWhip, then a return to
		// gallop. Each step waits for the clip's length plus 0.1 s.
		Invoke("SecondaryWhip", jockeyAnimation[currWhipPlaying].length + .1f);
		raceHorseSoundsController.whipSource.Play();
		raceHorseSoundsController.Whip();
	}
	
	void SecondaryWhip ()
	{
		jockeyAnimation.Play(currWhipPlaying);
		Invoke("ContinueJockeyGallop", jockeyAnimation[currWhipPlaying].length + .1f);
	}
	
	void ContinueJockeyGallop ()
	{
		jockeyAnimation.CrossFade("gallop");
		// Copying the horse's gallop time keeps the jockey's stride in step with the horse.
		jockeyAnimation["gallop"].time = horseAnimation["gallop"].time;
	}
	
	void ChangeAnimation ()
	{
		// The speed bands with base 0.08 are: gallop between 0.64 and 1.44, trot from 0.081 up to
		// 0.64, walk from 0.08 up to 0.081, and idle below 0.08. Exactly 0.64 or 0.081 matches no
		// band, so the animation already playing stays.
		if(horseSpeed > (speed * 8) && horseSpeed < (speed * 18))
		{
			horseAnimation.CrossFade("gallop");
			// Playback rate and pitch scale with speed; a speed of 1.0 plays the gallop at normal
			// rate with pitch 1.5.
			horseAnimation["gallop"].speed = horseSpeed;
			raceHorseSoundsController.gallopSource.pitch = (horseSpeed + 0.5f);
			// While a whip clip plays, the jockey's gallop is not queued, so the whip is not cut
			// off.
			if(!jockeyAnimation.IsPlaying(currWhipPlaying))
			{
				jockeyAnimation.CrossFadeQueued("gallop", 0.2f, QueueMode.CompleteOthers);
				jockeyAnimation["gallop"].speed = horseSpeed;
			}
			
	
		}
		else if(horseSpeed > 0.081f && horseSpeed <(speed * 8))
		{
			horseAnimation.CrossFade("trot");
			jockeyAnimation.CrossFade("trot");
			// The trot rate is the speed plus 0.8, so a speed of 0.3 gives a rate of 1.1.
			horseAnimation["trot"].speed = (horseSpeed + (speed * 10));
			jockeyAnimation["trot"].speed = (horseSpeed + (speed * 10));
			raceHorseSoundsController.gallopSource.pitch = (horseSpeed + 0.5f);
		}
		else if(horseSpeed >= speed && horseSpeed < 0.081f)
		{
			horseAnimation.CrossFade("walk");
			jockeyAnimation.CrossFade("walk");
			raceHorseSoundsController.gallopSource.pitch = (horseSpeed + 0.5f);
		}
		else if(horseSpeed < speed)
		{
			horseAnimation.CrossFade("idle");
			jockeyAnimation.CrossFade("idle");
			raceHorseSoundsController.StopGallop();
		}
		
		//Particle
		if(horseSpeed > 0.081f)
		{
			if(!particleController.particle.gameObject.activeSelf)
			{
				particleController.Play();
				particleController.particle.Play();
			}
		}
		else 
		{
			if(particleController.particle.gameObject.activeSelf)
			{
				particleController.Stop();
			}
		}
	}
}
