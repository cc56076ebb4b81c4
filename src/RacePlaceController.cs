/*
 * Every 0.2 s, shows the player's current place as an ordinal label.
 */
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
		// Sorts the shared list by path distance, farthest first. Other code that reads positions
		// from this list sees this order.
		RacerController.racersPlace.Sort((RacerController racer1, RacerController racer2) => racer2.pathFollower.distance.CompareTo(racer1.pathFollower.distance));
		// A racer missing from the list gives IndexOf -1, which shows as "0th".
		int place = RacerController.racersPlace.IndexOf(this.racerToCheck) + 1;
		string placeText = place.ToString();
		switch (place)
		{
		case 1:
			placeText += "st";
			break;
		case 2:
			placeText += "nd";
			break;
		case 3:
			placeText += "rd";
			break;
		default:
			placeText += "th";
			break;
		}
		this.label.text = placeText;
	}
}
