/*
 * Drop target for the horse. A dropped treat goes to one of three branches (the nine mood treats,
 * the energy shot, or any other feed), and each branch checks the selected horse first, takes one
 * unit from storage, refreshes the treat's counter and plays effects. TreatController.Feed calls
 * the public ActivateFeedEffects, ActivateHealthEffects, ActivateEnergyEffects and AnimateFeed in
 * the same way for tapped treats. While the component is enabled, Update moves the mood slider
 * toward SelectedHorse's current mood. Health gained from feed comes from the hayTypes table
 * filled in Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class  FeedingCollider : MonoBehaviour
{
	public Animation horseAnim;
	public GameObject feedEffect;
	public ParticleSystem starBurst;
	public UILabel moodAdded;
	public UISlider moodSlider;
	public UISliderTween healthSlider;
	/// <summary>
	/// Set by OnDrop and by ActivateFeedEffects; UpdateHorseMoodByTreat reads this field rather
	/// than taking a parameter.
	/// </summary>
	private TreatData.TreatType treatType;
	int horseCurrentMoodMeter = 100;
	int horseCurrentHealthMeter = 100;
	
	/// <summary>
	/// Mood read on the previous frame, seeded in OnEnable and overwritten on every Update.
	/// </summary>
	private int oldMoodValue;
	private int currentMoodValue;

	public float moodValue = 2.5f;
	public float healthValue = 2.5f;
	/// <summary>
	/// Mood points for the horse's favorite treat; horseNotFavoritePoints is used for any other
	/// mood treat.
	/// </summary>
	public int horseFavoritePoints = 100;
	public int horseNotFavoritePoints = 20;
	public int hayValue = 20;
	/// <summary>
	/// Maps feed names, which are the treat enum names as strings, to health points; filled in
	/// Start.
	/// </summary>
	public Dictionary<string, int> hayTypes = new Dictionary<string, int>();
	private System.DateTime horseLastFeedMoodTime = System.DateTime.Now;
	private System.DateTime horseLastFeedHealthTime = System.DateTime.Now;
	void Start ()
	{
		// Start runs once, so the Add calls never meet a key that is already present.
		InitializeHayValues ();
		horseAnim.CrossFade ("idle");
	}
	
	void  OnDrop (GameObject obj)
	{
		// Only objects tagged "treat" are handled; any other drop just clears the cursor below.
		if(obj.tag == "treat")
		{
			int count = obj.GetComponent<TreatController> ().treatData.quantity;
			treatType = obj.GetComponent<TreatController> ().treatData.treatType;

			// The nine mood treats, matched by enum name; they are the same nine handled by
			// UpdateHorseMoodByTreat.
			if(treatType.ToString() == "muffins" || treatType.ToString() == "apples" || treatType.ToString() == "sugarCubes" ||
				treatType.ToString() == "carrot" || treatType.ToString() == "turnip" || treatType.ToString() == "lettuce" || 
				treatType.ToString() == "watermelon" || treatType.ToString() == "peach" || treatType.ToString() == "pumpkin"){
				// At mood 100 or more nothing is consumed and only a notice is shown.
				if(SelectedHorse.GetMood() < 100)
				{
					// Takes one unit from the stored food keyed by the enum name; UpdateGUI then
					// reads the new count back.
					DQData.UpdateHorseFood(obj.GetComponent<TreatController> ().treatData.treatType.ToString(), -1);
					obj.GetComponent<TreatController>().UpdateGUI ();
					ActivateFeedEffects (treatType);
					AnimateFeed (treatType);
				}
				else
				{
					DSGlobals.ShowDialogBox(gameObject, gameObject, "DoNothing", "OK", "Notice", "This horse is happy. Giving treats is not needed at this time");
				}
			}
			
			else if(treatType.ToString() == "energyShot")
			{
				// Energy shots are stored on the user rather than as horse food, so the user-level
				// counter is decremented and the horse is flagged energyShotUsed.
				if(!SelectedHorse.IsHorseRested())
				{
					DQData.UpdateUsersData("energyShots", "-1", "int");
					SelectedHorse.UpdateHorseData("energyShotUsed", "true");
					
					obj.GetComponent<TreatController>().UpdateGUI ();
					ActivateEnergyEffects ();
				}
				else
				{
					//ignore energyShot drop
					DSGlobals.ShowDialogBox(gameObject, gameObject, "DoNothing", "OK", "Notice", "This horse is well-rested. Giving energy shots is not needed at this time.");
				}
			}
			else{
				// Every other treat type lands here and is gated on health below 100.
				if(SelectedHorse.GetHealth() < 100)
				{
					DQData.UpdateHorseFood(obj.GetComponent<TreatController> ().treatData.treatType.ToString(), -1);
					obj.GetComponent<TreatController>().UpdateGUI ();
					AnimateFeed (treatType);
					ActivateHealthEffects(treatType);
				}
				
				else
				{
					//ignore health drop
					DSGlobals.ShowDialogBox(gameObject, gameObject, "DoNothing", "OK", "Notice", "This horse is well-fed. Feeding is not needed at this time.");
				}
			}
			
		}
		
		// The cursor is cleared for every drop, whether or not it held a treat.
		UICursor_Custom.Clear ();
	}
	
	/// <summary>
	/// The notice dialogs here pass this method's name, so their button has no effect.
	/// </summary>
	void DoNothing()
	{
	}
	
	/// <summary>
	/// Exact, case-sensitive comparison of the enum name with the horse's faveFood string.
	/// </summary>
	bool FaveFoodMatched (TreatData.TreatType type)
	{
		return type.ToString () == SelectedHorse.rawXMLData ["faveFood"] ? true : false;
	}

	public void AnimateFeed (TreatData.TreatType type)
	{
		if (FaveFoodMatched (type))
			horseAnim.CrossFade ("good");
		else
			horseAnim.CrossFade ("bad");
		// Queued after good or bad, so the horse returns to idle once the reaction finishes.
		horseAnim.CrossFadeQueued ("idle");
	}

	void  OnClick ()
	{
		UICursor_Custom.Clear ();
	}
	
	/// <summary>
	/// The mood bonus follows the given treat, whether it was dropped or tapped.
	/// </summary>
	public void ActivateFeedEffects (TreatData.TreatType type)
	{
		// UpdateHorseMoodByTreat reads the field, not the parameter, so this assignment must come
		// before the call at the end.
		treatType = type;
		// The star burst marks only a favorite treat here; the health and energy effects always
		// emit it.
		if (FaveFoodMatched (type))
			starBurst.Emit (14);
		feedEffect.GetComponent<UIPanel> ().alpha = 1f;
		feedEffect.GetComponent<TweenPosition> ().Reset ();
		// Resetting before Play restarts the rise from its start even if the previous tween is
		// still running; TweenAlpha then fades the panel out over 1.1 seconds.
		feedEffect.GetComponent<TweenPosition> ().Play (true);
		
		TweenAlpha.Begin (feedEffect, 1.1f, 0);
		UpdateHorseMoodByTreat ();
	}
	
	public void ActivateHealthEffects (TreatData.TreatType type)
	{
		starBurst.Emit (14);
		
		feedEffect.GetComponent<UIPanel> ().alpha = 1f;
		feedEffect.GetComponent<TweenPosition> ().Reset ();
		feedEffect.GetComponent<TweenPosition> ().Play (true);
		
		TweenAlpha.Begin (feedEffect, 1.1f, 0);
		// Passes the enum name; AddHorseCurrentHealth acts only on names present in hayTypes.
		AddHorseCurrentHealth (type.ToString ());
	}
	public void ActivateEnergyEffects ()
	{
		starBurst.Emit (14);
		
		feedEffect.GetComponent<UIPanel> ().alpha = 1f;
		feedEffect.GetComponent<TweenPosition> ().Reset ();
		feedEffect.GetComponent<TweenPosition> ().Play (true);
		
		TweenAlpha.Begin (feedEffect, 1.1f, 0);
	}

	void OnEnable ()
	{
		// Reseeding oldMoodValue makes the first Update after enabling start from the current mood
		// rather than a stale value.
		GetHorseHealthAndMood ();
	}

	void OnDisable ()
	{
	}

	void Update ()
	{
		UpdateHealthMoodSliders ();
	}

	public void UpdateHealthMoodSliders ()
	{
		currentMoodValue = SelectedHorse.GetMood ();
		float oldFill = Mathf.Clamp (oldMoodValue / 100f, 0f, 1f);
		// Mood is on a 0–100 scale and both fills are clamped to 0–1.
		float newFill = Mathf.Clamp (currentMoodValue / 100f, 0f, 1f);
		
		// Example: mood 40 rising to 60 at deltaTime 0.02 gives Lerp(0.4, 0.6, 0.001) = 0.4002 for
		// that frame; on the next frame both values are 60, so the slider reads 0.6.
		moodSlider.sliderValue = Mathf.Lerp (oldFill, newFill, Time.deltaTime / 20);
		oldMoodValue = currentMoodValue;
	}

	void GetHorseHealthAndMood ()
	{
		horseCurrentMoodMeter = SelectedHorse.GetMood ();
		horseCurrentHealthMeter = SelectedHorse.GetHealth ();
		
		oldMoodValue = SelectedHorse.GetMood ();
	}
	
	void InitializeHayValues ()
	{
		// Health points per feed, from 10 for hay up to 100 for texturedSweetFeeds.
		hayTypes.Add ("hay", 10);
		hayTypes.Add ("pellets", 20);
		hayTypes.Add ("miniPellets", 40);
		hayTypes.Add ("horseWafers", 60);
		hayTypes.Add ("texturedGrainMix", 80);
		hayTypes.Add ("texturedSweetFeeds", 100);
	}
	
	public void UpdateHorseMoodByTreat ()
	{
		string faveFood = SelectedHorse.rawXMLData ["faveFood"].ToString ();
		// Only the nine mood treats and hay have cases; any other type changes nothing.
		switch (treatType)
		{
			case TreatData.TreatType.apples:
				AddHorseCurrentMood (faveFood, "apples");
				break;
			case TreatData.TreatType.sugarCubes:
				AddHorseCurrentMood (faveFood, "sugarCubes");
				break;
			case TreatData.TreatType.muffins:
				AddHorseCurrentMood (faveFood, "muffins");
				break;
			case TreatData.TreatType.carrot:
				AddHorseCurrentMood (faveFood, "carrot");
				break;
			case TreatData.TreatType.turnip:
				AddHorseCurrentMood (faveFood, "turnip");
				break;
			case TreatData.TreatType.lettuce:
				AddHorseCurrentMood (faveFood, "lettuce");
				break;
			case TreatData.TreatType.watermelon:
				AddHorseCurrentMood (faveFood, "watermelon");
				break;
			case TreatData.TreatType.peach:
				AddHorseCurrentMood (faveFood, "peach");
				break;
			case TreatData.TreatType.pumpkin:
				AddHorseCurrentMood (faveFood, "pumpkin");
				break;	
			case TreatData.TreatType.hay:
				AddHorseCurrentHealth ("hay1");
				break;
		}
	}
	
	public void AddHorseCurrentMood (string favoriteTreat, string feedTreat)
	{
		// The label strings are literals that match only the default 100 and 20 points, so
		// changing those fields does not change the text.
		if (favoriteTreat == feedTreat)
		{
			 SelectedHorse.AddMood (horseFavoritePoints);
			 moodAdded.text = "+100";
		}
		
		else
		{
			 SelectedHorse.AddMood (horseNotFavoritePoints);
			 moodAdded.text = "+20";
		}
	}
	
	public void AddHorseCurrentHealth (string hay)
	{
		// Names missing from hayTypes are ignored entirely: no label, no slider move and no
		// health.
		if (hayTypes.ContainsKey (hay)) {
			int count = hayTypes [hay];

			// The slider target is the size of the gain, not the resulting health; for example,
			// pellets show "+20", tween to 0.2 and add 20 health.
			switch (hay)
			{
			case "hay":
				moodAdded.text = "+10";
				healthSlider.Go(.1f);
				break;
			case "pellets":
				moodAdded.text = "+20";
				healthSlider.Go(.2f);
				break;
			case "miniPellets":
				moodAdded.text = "+40";
				healthSlider.Go(.4f);
				break;
			case "horseWafers":
				moodAdded.text = "+60";
				healthSlider.Go(.6f);
				break;
			case "texturedGrainMix":
				moodAdded.text = "+80";
				healthSlider.Go(.8f);
				break;
			case "texturedSweetFeeds":
				moodAdded.text = "FULL";
				healthSlider.Go(1f);
				break;
			}			
			SelectedHorse.AddHealth (count);
		}
	}
	
	int ComputeFeedMeter (System.DateTime horseLastFeedTime, int horseCurHealthMoodMeter, int HealthMoodTime)
	{
		float percentComputation = 0;
		
		HealthMoodTime *= 60; //convert minutes to seconds
		
		float timeDif = TimeDifference (horseLastFeedTime);
		percentComputation = (100 * timeDif) / HealthMoodTime; 
		
		horseCurHealthMoodMeter -= Mathf.Clamp (Mathf.RoundToInt (percentComputation), 0, 100);
		
		return Mathf.Clamp (horseCurHealthMoodMeter, 0, 100);
	}
	
	float TimeDifference (System.DateTime horseLastFeed)
	{
		double fDifTime;
		fDifTime = System.DateTime.Now.Subtract (horseLastFeed).TotalSeconds;
		
		return (float)fDifTime;
	}
	
	float ComputeStatsValue (float hmValue, int horseHealthMood)
	{
		float computedValue = 0;
		computedValue = hmValue * horseHealthMood / 100f;  
		computedValue = Mathf.Clamp (computedValue, 0, hmValue);
		
		return computedValue;
	}
}
