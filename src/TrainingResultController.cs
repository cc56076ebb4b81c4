/*
 * Runs the post-training results screen: it reveals the stars earned in the run, lets the player
 * spend each star on a stat, and saves the outcome. Show fades in the panel. With stars,
 * InstantiateStars lays them out, ShowStars reveals them, ActivateStats shows the stat icons, and
 * PopulateStats fills the bars and starts the hint finger. Each tap goes through AddStat and
 * UpdateTrainingStat into horseTempStats and flies one star onto the stat. When the stars run out,
 * every stat is full or no star was earned, TapAnywhereToContinue saves and enables the collider
 * whose click reloads Training.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class TrainingResultController : MonoBehaviour {

    public UIFont theFont;

	public GameObject plusOnePF;

	public UILabel 		horseName;
	public UILabel		theTime;
	public UITweener 	panelFadeTween;
	public GameObject 	tapLabel;

	public GameObject trainingStar;
	/// <summary>
	/// It is static: TrainingStarController raises it during the run and QWOPController.Start
	/// resets it, but this class never does.
	/// </summary>
	public static int starPoints;	//no. of stars obtained in Training

	/// <summary>
	/// Counts the stars revealed by ShowStars, while usedStat counts the stars spent. OnEnable
	/// resets both to zero.
	/// </summary>
	private int numOfStars;

	public Transform starsParent;
	public Transform statsParent;
	public Transform statsBgParent;
	public Transform statsSliderParent;

	public UIFilledTween starterFilled;
	public UIFilledTween burstFilled;
	public UIFilledTween leaderFilled;
	public UIFilledTween competitorFilled;
	public UIFilledTween enduranceFilled;
	public UIFilledTween closerFilled;

	public UIFilledTween starterTrainingFilled;
	public UIFilledTween burstTrainingFilled;
	public UIFilledTween leaderTrainingFilled;
	public UIFilledTween competitorTrainingFilled;
	public UIFilledTween enduranceTrainingFilled;
	public UIFilledTween closerTrainingFilled;

	/// <summary>
	/// These defaults apply only when UpdateCombinedStats finds no selected horse data.
	/// </summary>
	HorseStats horseBaseStats 		= new HorseStats(20, 20, 10, 10, 30, 30);	//default stats
	HorseStats horseTrainingStats 	= new HorseStats();
	HorseStats horseTempStats 		= new HorseStats();
	HorseStats horseCombinedStats 	= new HorseStats();

	/// <summary>
	/// Cap for each stat. Bar fill is the value over this cap, so 15 gives 0.75. The labels print
	/// the cap as a literal 20.
	/// </summary>
	int maxTrainingStats	= 20;

	int usedStat;
	int fingerCount;

	static Dictionary<string, int> fd;

	void OnEnable ()
	{
		numOfStars	= 0;
		usedStat	= 0;
	}

	void Start () {

	}

	void DisableTemporary ()
	{
		gameObject.SetActive (false);
	}

	void OnClick ()
	{
        // The collider is enabled only in TapAnywhereToContinue, so the save has already run by
        // the time this fires.
        SceneLoader.LoadLevel("Training");
	}

	/// <summary>
	/// Callers pass the time left when the run ended; TrainingTimer formats it.
	/// </summary>
	public void AddData (string name, float time)
	{
		horseName.text	= name;
		theTime.text	= TrainingTimer.ConvertToReadableStr (time);
	}

	public void Show ()
	{
		panelFadeTween.gameObject.SetActive(true);
		panelFadeTween.Play (true);

		// Stars appear after 2s. With none, a note explains and the save runs after 3s.
		if (starPoints > 0) {
			Invoke("InstantiateStars", 2f);
		} else {
			
			string message	= "You didn't acquired any points. Do better next time.";
			ShowStickyNote(message);
			Invoke("TapAnywhereToContinue", 3f);
		}
	}

	/**
	 * Activates the end state message
	 */
	void TapAnywhereToContinue ()
	{
		UpdateHorseData();	//	begin the update right away, penalty if the user exited the app w/o skipping

		tapLabel.SetActive(true);
		GetComponent<Collider>().enabled = true;
	}

	/**
	 * We now update the horse data from the Training Results screen since this screen is reachable w/ or w/o any point/star/extra stat.
	 * We also calculate the remaining time of the horse from resting to begin after returning to the Training Landing Page.
	 */
	void UpdateHorseData ()
	{
		//	Updates the training info of the selected horse here
		SelectedHorse.UpdateTrainingStats(horseTempStats);
		
		//Update the date of the training activity of the selected horse.
		
		DQData.UpdateTrainingActivities( TrainingManager.trainingData["id"], DateTime.Now.ToString() );

		// Since we started the training w/o adding the resting time, we do it here
		float minTime	= SelectedHorse.restingTime * 0.25f;
		// A quarter of the resting time is added, so a resting time of 40 adds 10.
		SelectedHorse.AddRemainingRestTime(minTime);
		
		SelectedHorse.UpdateHorseData("energyShotUsed", "false");
	}

	void InstantiateStars ()
	{
		// instantiate starts and parent them
		for (int i = 1; i <= starPoints; i++) {
			GameObject star	= (GameObject) GameObject.Instantiate(trainingStar);
			star.transform.parent			= starsParent;
			star.transform.localPosition	= Vector3.zero;						//force local position to zero so that it appears on top
			star.transform.localScale		= new Vector3(2F, 2F, 2F);			//force local scale to 2
		}

		//reposition the stars in the screen
		RearrangeStarPositions ();

		//Start Enumerator in revealing the stars one by one
		StartCoroutine ("ShowStars");
	}

	void RearrangeStarPositions ()
	{
		// Stars sit in a row at y 100 and z -100, 150 apart (200 apart for two), so five span -300
		// to 300. Other counts leave them at zero; TrainingStarController can award at most five
		// per run.
		switch (starPoints) {
		case 1: 
			starsParent.GetChild(0).localPosition	= new Vector3(0F, 100F, -100F);
			break;
		case 2: 
			starsParent.GetChild(0).localPosition	= new Vector3(-100F, 100F, -100F);
			starsParent.GetChild(1).localPosition	= new Vector3(100F, 100F, -100F);
			break;
		case 3: 
			starsParent.GetChild(0).localPosition	= new Vector3(-150F, 100F, -100F);
			starsParent.GetChild(1).localPosition	= new Vector3(0F, 100F, -100F);
			starsParent.GetChild(2).localPosition	= new Vector3(150F, 100F, -100F);
			break;
		case 4: 
			starsParent.GetChild(0).localPosition	= new Vector3(-225F, 100F, -100F);
			starsParent.GetChild(1).localPosition	= new Vector3(-75F, 100F, -100F);
			starsParent.GetChild(2).localPosition	= new Vector3(75F, 100F, -100F);
			starsParent.GetChild(3).localPosition	= new Vector3(225F, 100F, -100F);
			break;
		case 5: 
			starsParent.GetChild(0).localPosition	= new Vector3(-300F, 100F, -100F);
			starsParent.GetChild(1).localPosition	= new Vector3(-150F, 100F, -100F);
			starsParent.GetChild(2).localPosition	= new Vector3(0F, 100F, -100F);
			starsParent.GetChild(3).localPosition	= new Vector3(150F, 100F, -100F);
			starsParent.GetChild(4).localPosition	= new Vector3(300F, 100F, -100F);
			break;
		}
	}

	IEnumerator ShowStars ()
	{
		Debug.Log (" Start - " + numOfStars + " == " + starPoints);

		// Reveals the stars in child order every 0.5s, so numOfStars ends as the number of
		// children under starsParent.
		foreach (Transform star in starsParent) {
			
			star.gameObject.SetActive(true);
			numOfStars++;

			yield return new WaitForSeconds(0.5f);

			Debug.Log (" Loop - " + numOfStars + " == " + starPoints);
		}

		StartCoroutine("ActivateStats");
	}

	IEnumerator ActivateStats ()
	{
		statsBgParent.gameObject.SetActive(true);
		statsSliderParent.gameObject.SetActive(true);

		foreach (Transform stat in statsParent) {
			
			stat.gameObject.SetActive(true);
			// Stat icons become tappable only if at least one star was revealed.
			if(numOfStars > 0){
				stat.gameObject.GetComponent<Collider>().enabled = true;
			}

			yield return new WaitForSeconds(0.2f);
		}

		PopulateStats ();
	}

	void ShowStickyNote (string message)
	{
		Transform parent		= starsParent.parent;
		GameObject stickyNote	= parent.FindChild("sticky").gameObject;
		stickyNote.transform.FindChild("Label").GetComponent<UILabel>().text	= message;
		stickyNote.SetActive(true);
	}
	
	void ActivateFinger ()
	{
		// Runs every second; fingerCount wraps at the stat count, so the finger cycles through
		// every icon. Each time it bobs from 50 to 30 units below the icon and 17 to its right.
		if (fingerCount >= statsParent.childCount) {
			fingerCount = 0;
		}

		Transform parent 			= statsParent.parent;
		Transform point				= statsParent.GetChild(fingerCount);
		GameObject finger			= parent.FindChild ("finger").gameObject;
		UIAnchor fingerAnchor		= finger.GetComponent<UIAnchor>();
		if (! finger.activeSelf) finger.SetActive(true);
		fingerAnchor.widgetContainer	= point.GetComponent<UIAnchor>().widgetContainer;
		fingerAnchor.relativeOffset		= point.GetComponent<UIAnchor>().relativeOffset;
		


		TweenPosition ftween	= finger.GetComponent<TweenPosition>();
		ftween.from				= new Vector3(point.localPosition.x + 17, point.localPosition.y - 50, point.localPosition.z);
		ftween.to				= new Vector3(point.localPosition.x + 17, point.localPosition.y - 30, point.localPosition.z);
		ftween.Play(true);
		
		//set the current points
		fingerCount++;
	}

	void DeactivateFinger ()
	{
		// The finger is hidden only while the hint loop is running, so repeated calls do nothing.
		if (IsInvoking ("ActivateFinger")) {
			CancelInvoke("ActivateFinger");

			Transform parent = statsParent.parent;
			GameObject finger = parent.FindChild("finger").gameObject;
			finger.SetActive(false);
		}
	}

	void PopulateStats ()
	{
		// Loads the saved stats first; the bars then show the saved training values, not yet any
		// spent stars.
		UpdateCombinedStats();

		burstTrainingFilled.Go		(horseTrainingStats.burst 		/ (float)maxTrainingStats);
		leaderTrainingFilled.Go		(horseTrainingStats.leader 		/ (float)maxTrainingStats);
		closerTrainingFilled.Go		(horseTrainingStats.closer 		/ (float)maxTrainingStats);
		starterTrainingFilled.Go	(horseTrainingStats.starter 	/ (float)maxTrainingStats);
		enduranceTrainingFilled.Go	(horseTrainingStats.endurance 	/ (float)maxTrainingStats);
		competitorTrainingFilled.Go	(horseTrainingStats.competitor 	/ (float)maxTrainingStats);

		// A horse whose six stats are already at the cap skips the hint and goes straight to the
		// save.
		if( usedStat <= numOfStars ){
			if(IsTrainingStatFull()){		//all training stats are already full
				DeactivateStats();
				DeactivateFinger();
				string message	= "All training stats are full.";
				ShowStickyNote(message);
				Invoke("TapAnywhereToContinue", 3f);
			} else {
				string message	= "Tap on any stat icon below to distribute points.";
				ShowStickyNote(message);
				InvokeRepeating ("ActivateFinger", 1f, 1f);
			}
		}
	}

	void UpdateTrainingStat (GameObject theStat)
	{
		string message = string.Empty;

		// The clicked object's name picks the stat. A star is spent only if the combined value is
		// below the cap: the temp stat goes up, the stats are recombined, the next star flies to
		// the icon and the bar refills. Either way the note shows the value out of 20, such as 15
		// / 20. A name that matches no case changes nothing.
		switch (theStat.name) {
		case "starter":
			message = "[f9e310]STARTER[-] \n\n";

			if(horseCombinedStats.starter < maxTrainingStats){
				horseTempStats.starter++;
				UpdateCombinedStats();

				AnimateAddStat(theStat.transform); 

				starterTrainingFilled.Go		(horseCombinedStats.starter		/ (float)maxTrainingStats);
				
				message	+= "[f9e310]" + horseCombinedStats.starter + "[-] / 20";
			} else {
				message	+= "[f9e310]" + horseCombinedStats.starter + "[-] / 20";
			}
			break;
		case "closer":
			message = "[f9e310]CLOSER[-] \n\n";

			if(horseCombinedStats.closer < maxTrainingStats){
				horseTempStats.closer++;
				UpdateCombinedStats();

				AnimateAddStat(theStat.transform);

				closerTrainingFilled.Go			(horseCombinedStats.closer		/ (float)maxTrainingStats);
				
				message	+= "[f9e310]" + horseCombinedStats.closer + "[-] / 20";
			} else {
				message	+= "[f9e310]" + horseCombinedStats.closer + "[-] / 20";
			}
			break;
		case "leader":
			message = "[f9e310]LEADER[-] \n\n";

			if(horseCombinedStats.leader < maxTrainingStats){
				horseTempStats.leader++;
				UpdateCombinedStats();

				AnimateAddStat(theStat.transform);

				leaderTrainingFilled.Go			(horseCombinedStats.leader		/ (float)maxTrainingStats);
				
				message	+= "[f9e310]" + horseCombinedStats.leader + "[-] / 20";
			} else {
				message	+= "[f9e310]" + horseCombinedStats.leader + "[-] / 20";
			}
			break;
		case "endurance":
			message = "[f9e310]ENDURANCE[-] \n\n";

			if(horseCombinedStats.endurance < maxTrainingStats){
				horseTempStats.endurance++;
				UpdateCombinedStats();

				AnimateAddStat(theStat.transform);

				enduranceTrainingFilled.Go		(horseCombinedStats.endurance	/ (float)maxTrainingStats);
				
				message	+= "[f9e310]" + horseCombinedStats.endurance + "[-] / 20";
			} else {
				message	+= "[f9e310]" + horseCombinedStats.endurance + "[-] / 20";
			}
			break;
		case "competitor":
			message = "[f9e310]COMPETITOR[-] \n\n";

			if(horseCombinedStats.competitor < maxTrainingStats){
				horseTempStats.competitor++;
				UpdateCombinedStats();

				AnimateAddStat(theStat.transform);

				competitorTrainingFilled.Go		(horseCombinedStats.competitor	/ (float)maxTrainingStats);
				
				message	+= "[f9e310]" + horseCombinedStats.competitor + "[-] / 20";
			} else {
				message	+= "[f9e310]" + horseCombinedStats.competitor + "[-] / 20";
			}
			break;
		case "burst":
			message = "[f9e310]BURST[-] \n\n";
			if(horseCombinedStats.burst < maxTrainingStats){
				horseTempStats.burst++;
				UpdateCombinedStats();

				AnimateAddStat(theStat.transform);

				burstTrainingFilled.Go			(horseCombinedStats.burst		/ (float)maxTrainingStats);
				
				message	+= "[f9e310]" + horseCombinedStats.burst + "[-] / 20";
			} else {
				message	+= "[f9e310]" + horseCombinedStats.burst + "[-] / 20";
			}
			break;
		}
	
		// Filling the last open stat closes input and schedules the save.
		if(IsTrainingStatFull()){		//all training stats are already full
			DeactivateStats();
			Invoke("TapAnywhereToContinue", 3f);
		}


		ShowStickyNote (message);
	}
	
	void UpdateCombinedStats ()
	{
		//	Combined stats = training stats + temp stats
		if (SelectedHorse.data != null) {
			horseBaseStats		= SelectedHorse.GetBaseStats();
			horseTrainingStats 	= SelectedHorse.GetTrainingStats();
		}
		horseCombinedStats	= HorseStats.CombineStats (horseTempStats, horseTrainingStats);
	}

	void DeactivateStats ()
	{
		foreach (Transform stat in statsParent) {
			if( stat.name != "PlusOne(Clone)"){
				stat.gameObject.GetComponent<Collider>().enabled = false;
			}
		}
	}

	void AddStat (GameObject objStat)
	{
		// Any tap stops the hint finger. AnimateAddStat raises usedStat during UpdateTrainingStat,
		// and the final check sees the new count.
		DeactivateFinger();

		if(usedStat <= numOfStars){
			if(IsTrainingStatFull()){
				//explanation prior to stop further assigning of stats
				DeactivateStats();
				Invoke("TapAnywhereToContinue", 3f);
			} else {
				UpdateTrainingStat (objStat);		//this updates the horse temp stat and combined stat
			}
		}




		// When the last star is spent, input closes and the save follows after a 3s delay, unless
		// that star filled every stat and the save is already on its way.
		if (usedStat == numOfStars && !IsInvoking("TapAnywhereToContinue")) {
			DeactivateStats();
			Invoke("TapAnywhereToContinue", 3f);
		}
	}

	bool IsTrainingStatFull ()
	{
		int fullStats = 0;
		// True only when all six combined stats are at or above the cap.
		if( horseCombinedStats.burst 		>= maxTrainingStats)	fullStats++;
		if( horseCombinedStats.closer 		>= maxTrainingStats)	fullStats++;
		if( horseCombinedStats.competitor 	>= maxTrainingStats)	fullStats++;
		if( horseCombinedStats.endurance 	>= maxTrainingStats)	fullStats++;
		if( horseCombinedStats.leader 		>= maxTrainingStats)	fullStats++;
		if( horseCombinedStats.starter 		>= maxTrainingStats)	fullStats++;

		if (fullStats == 6) {
			return true;
		} else {
			return false;
		}
	}

	void AnimateAddStat (Transform objStat)
	{
		// usedStat picks the star, so stars leave the row starting from child 0. It is raised only
		// after the tween is set up.
		Transform star		= starsParent.GetChild(usedStat);
		TweenPosition tween	= star.GetComponent<TweenPosition>();
		tween.from			= star.localPosition;
		tween.to			= objStat.localPosition;
		tween.Play(true);
		star.FindChild("Star").GetComponent<TweenColor>().enabled = true;
		
		//Animation flow
		usedStat++;
	}

	void DestroyFloatingNumber (UITweener tweener)
	{
		// Removes the parent of the tweened object, not just the object itself.
		Destroy (tweener.transform.parent.gameObject);
	}
}
