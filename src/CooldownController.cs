/*
 * Runs one training's cooldown. Done records when the training finished and starts a
 * once-per-second poll that shows the remaining time as a fill sprite and a minutes:seconds label.
 * Once coolDownTime seconds have passed, the poll stops, the stored activity for this training,
 * keyed by the parent's name, is set back to "0", and the progress sprite is hidden.
 */
using UnityEngine;
using System;

public class CooldownController : MonoBehaviour {

	public UISprite trainingProgress;
	public float coolDownTime;
    public UILabel cdTimer;
    public Transform cdParent;

	DateTime doneTime;
	bool done;
    string trainingID;
    float theRealTime;

    void OnEnable() {
        // The parent's name is the training id passed to DQData when the cooldown ends.
        trainingID = cdParent.name;
    }

	public void Undone () {
		done = false;
		CancelInvoke("UpdateActivity");
    }

	public void Done(DateTime dateDone) {
		// Cancelling first keeps repeated Done calls from stacking several pollers.
		CancelInvoke("UpdateActivity");
		doneTime = dateDone;
		InvokeRepeating("UpdateActivity", 0.1f, 1f);
		done = true;
	}

	public bool IsCompleted() {
		if (done) {
			DateTime now = DateTime.Now;
			DateTime readyTime = doneTime.AddSeconds(coolDownTime);

			// Ready once doneTime plus coolDownTime is at or before now.
			if (DateTime.Compare(readyTime, now) <= 0) {
				return true;
			}
		}
		return false;
	}

	void UpdateActivity() {
		if (IsCompleted()) {
			ResetTraining ();
		}
		else {
            
			UpdateCDDisplay ();
		}
	}

	void ResetTraining() {
		Undone ();
        DQData.UpdateTrainingActivities(trainingID, "0");
        trainingProgress.gameObject.SetActive(false);
	}

	void UpdateCDDisplay() {
		DateTime now = DateTime.Now;
		DateTime readyTime = doneTime.AddSeconds(coolDownTime);
		TimeSpan difference = readyTime.Subtract(now);

        trainingProgress.gameObject.SetActive(true);
		// Fill is the fraction of the cooldown still left, for example 150 seconds of 600
		// remaining gives 0.25.
		trainingProgress.fillAmount = (float)difference.TotalSeconds / coolDownTime;
		cdTimer.text = RaceTimerController.ConvertToReadableMinSec(Mathf.Floor((float)difference.TotalSeconds));
	}
}
