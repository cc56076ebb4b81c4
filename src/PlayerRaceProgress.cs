/*
 * Every 0.1 seconds, sets a slider to the player's distance along the track divided by the track
 * length. Example: 250 of 1000 gives 0.25.
 */
using UnityEngine;

public class PlayerRaceProgress : MonoBehaviour
{
	public MegaShape trackPath;
	public MegaShapeFollow pathFollower;
	public UISlider raceProgress;
	
	private float trackLength;
	
	void Start()
	{
		trackLength = trackPath.splines[0].length;
		// Replaces any follower set in the inspector with the player's own follower.
		pathFollower = PlayerController.instance.pathFollower;
		
		InvokeRepeating("UpdateProgress", 0.2f, 0.1f);
	}
	
	void UpdateProgress()
	{
		raceProgress.ForceUpdate();
		raceProgress.sliderValue = pathFollower.distance / trackLength;
	}
}
