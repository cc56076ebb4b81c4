/*
 * Every 0.2 s, sorts the shared racer list by path distance, farthest first, and shows the local
 * player's 1-based place with an ordinal suffix.
 */
using UnityEngine;

public class MultiplayerRacePlaceController : MonoBehaviour 
{
	public UILabel label;
	
	private RacerController racerToCheck;
	
	void Start () 
	{
		racerToCheck = MultiplayerController.instance;
		InvokeRepeating("UpdatePlace",0.2f,0.2f);
	}
	
	private void UpdatePlace()
	{
		RacerController.racersPlace.Sort((RacerController t1, RacerController t2) => {
	        return t2.pathFollower.distance.CompareTo(t1.pathFollower.distance);
	    });	
		
		int place = RacerController.racersPlace.IndexOf(racerToCheck) + 1;
	    string s = place.ToString();
	   
	    // Places 1, 2 and 3 get st, nd and rd; every other value, including 0 for a racer missing
	    // from the list, gets th.
	    switch (place) {
	        case 1:
	            s += "st";
	            break;
	        case 2:
	            s += "nd";
	            break;
	        case 3:
	            s += "rd";
	            break;
	        default:
	            s += "th";
	            break;
	    }
	   label.text = s;
	}
}
