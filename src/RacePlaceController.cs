using System;
using UnityEngine;

public class RacePlaceController : MonoBehaviour
{
	public UILabel label;

	private RacerController racerToCheck;

	private void Start()
	{
		this.racerToCheck = PlayerController.instance;
		base.InvokeRepeating("UpdatePlace", 0.2f, 0.2f);
	}

	private void UpdatePlace()
	{
		// Sorts all racers by distance along the path, furthest first.
		RacerController.racersPlace.Sort((RacerController racer1, RacerController racer2) => racer2.pathFollower.distance.CompareTo(racer1.pathFollower.distance));
		int num = RacerController.racersPlace.IndexOf(this.racerToCheck) + 1;
		string text = num.ToString();
		// Places run from 1 to 8, so "th" covers 4th and beyond.
		switch (num)
		{
		case 1:
			text += "st";
			break;
		case 2:
			text += "nd";
			break;
		case 3:
			text += "rd";
			break;
		default:
			text += "th";
			break;
		}
		this.label.text = text;
	}
}
