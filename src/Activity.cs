/*
 * One activity button with three looks: an idle icon, a cooldown fill while running, and a coin
 * once the cooldown has passed. Done starts a once-per-second check that switches to the coin, and
 * OnClick hands the click to the controller to start or collect.
 */
using UnityEngine;
using System;

public class Activity : MonoBehaviour
{
	public UISprite cooldownUI;
	public UILabel label;
	public ActivitiesController actController;
	public string activityIndex;
	public GameObject activityIcon;
	public GameObject activityCoin;

	DateTime doneDT;
	int cdTime;
	bool done;

	public void Undone ()
	{
		cooldownUI.gameObject.SetActive (false);
		label.gameObject.SetActive (false);
		done = false;
		CancelInvoke ("UpdateActivity");
		activityIcon.SetActive (true);
		activityCoin.SetActive (false);
	}

	public void Done (DateTime dateDone, int lengthInSeconds)
	{
		// Cancelling first stops a repeated Done call from stacking two repeating invokes.
		CancelInvoke ("UpdateActivity");
		doneDT = dateDone;
		cdTime = lengthInSeconds;
		InvokeRepeating ("UpdateActivity", 0.1f, 1.0f);
		done = true;
		activityIcon.SetActive (true);
		activityCoin.SetActive (false);
		

	}

	bool IsCompleted ()
	{
		if (!done) {
			return false;
		}
		DateTime now = DateTime.Now;
		DateTime futureDT = doneDT.AddSeconds (cdTime);
		int difResult = DateTime.Compare (futureDT, now);
		if (difResult <= 0) {
			return true;
		}
		return false;
	}

	void UpdateActivity ()
	{
		if (IsCompleted ()) {
			ShowReward ();
		} else {
			UpdateCDDisplay ();
		}
	}

	void UpdateCDDisplay ()
	{
		DateTime now = DateTime.Now;
		DateTime futureDT = doneDT.AddSeconds (cdTime);
		TimeSpan remainingTime = futureDT.Subtract (now);
		cooldownUI.gameObject.SetActive (true);
		// The fill runs from 1 down to 0; 300 s left of a 1200 s cooldown gives 0.25.
		cooldownUI.fillAmount = (float)remainingTime.TotalSeconds / cdTime;
		label.gameObject.SetActive (false);
	}

	void ShowReward ()
	{
		activityIcon.SetActive (false);
		activityCoin.SetActive (true);
		cooldownUI.gameObject.SetActive (false);
		label.gameObject.SetActive (false);
	}

	public void OnClick ()
	{
		if (IsCompleted ()) {
			actController.GiveReward (activityIndex);
		} else if (!done) {
			actController.Execute (activityIndex);
		}
	}
}
