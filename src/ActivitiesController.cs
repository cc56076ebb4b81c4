/*
 * Runs a row of timed stable activities whose state lives in DQData under keys "N.0" (times
 * started) and "N.1" (start time, or "0" when idle), with N counting from 1. OnEnable rebuilds
 * each Activity widget from that store. Execute starts an activity, and GiveReward pays it out and
 * sets it idle; both are called from Activity.OnClick. Cooldown length is the activity's base
 * minutes divided by a factor for the player's stable type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ActivitiesController : MonoBehaviour
{
	void OnEnable()
	{
		for (int i = 1; i <= activitiesUI.Length; i++) {
			if (!IsDone (i.ToString ())) {
				ActivityUndone (i);
			} else {
				ActivityDone (i);
			}
		}
	}

	public void Execute (string activityIndex)
	{
		if (!IsDone (activityIndex)) {
			// Both keys are written before ActivityDone runs, because it reads the start time back
			// from the store rather than taking it as an argument.
			int count = int.Parse (DQData.GetStableActivities (activityIndex + ".0"));
			count++;				// add 1 to activityCount, +1
			DQData.UpdateStableActivities (activityIndex + ".0", count.ToString ());
			DQData.UpdateStableActivities (activityIndex + ".1", DateTime.Now.ToString ());
			ActivityDone (int.Parse (activityIndex));
		}
	}

	public void GiveReward (string activityIndex)
	{
		// Activity numbers count from 1 while the arrays count from 0, so activity "3" uses index
		// 2 and pays rewards[2] = 15 coins.
		int index = int.Parse (activityIndex) - 1;
		actReward.Reward (activitiesUI [index].transform.position, coinsLabel.position, rewards [index]);
		activitiesUI [index].Undone ();
		// Writing "0" makes IsDone false again, so the next click can start the activity anew.
		DQData.UpdateStableActivities (activityIndex + ".1", "0");
	}

	bool IsDone (string activityIndex)
	{
		string record = DQData.GetStableActivities (activityIndex + ".1");
		// Any record other than "0", including a stored date, counts as started.
		if (record == "0") {
			return false;
		}
		return true;
	}

	void ActivityDone (int activityIndex)
	{
		int HorseCount = int.Parse (DQData.GetStableActivities (activityIndex.ToString () + ".0"));
		string record = DQData.GetStableActivities (activityIndex.ToString () + ".1");
		DateTime activityDT = DateTime.Parse (record);
		// Example: activity 5 has 60 base minutes, or 3600 s; in a "medium" stable (factor 3) Done
		// gets 3600 / 3 = 1200 s. Integer division drops any remainder.
		int timeInSeconds = (activitiesBaseTime [activityIndex - 1]) * 60;
		int timeFactor = 1;

		Dictionary<string, string> useData = DQData.getUdata ();
		string stableType = useData ["stableType"];
		// stableType must be one of the five keys set in the constructor, because the Dictionary
		// indexer throws KeyNotFoundException for any other value.
		timeFactor = stableTimeFactor [stableType];	

		activitiesUI [activityIndex - 1].Done (activityDT, timeInSeconds / timeFactor);
	}

	void ActivityUndone (int activityIndex)
	{
		activitiesUI [activityIndex - 1].Undone ();
	}

	public Activity[] activitiesUI;
	public ActivitiesReward actReward;
	public Transform coinsLabel;
	int[] rewards;
	int[] activitiesBaseTime;

	Dictionary<string, int> stableTimeFactor;

	public ActivitiesController ()
	{
		// Both arrays are indexed by activity number minus one and must be at least as long as
		// activitiesUI.
		rewards = new int[] { 5, 10, 15, 20, 40, 60, 80, 120, 150 };
		activitiesBaseTime = new int[] { 10, 15, 20, 30, 60, 90, 120, 150, 180 };	// in minutes
		Dictionary<string, int> stableTimeFactor = new Dictionary<string, int> ();
		stableTimeFactor.Add ("starter", 1);
		stableTimeFactor.Add ("small", 2);
		stableTimeFactor.Add ("medium", 3);
		stableTimeFactor.Add ("large", 4);
		stableTimeFactor.Add ("pro", 5);
		this.stableTimeFactor = stableTimeFactor;
	}
}
