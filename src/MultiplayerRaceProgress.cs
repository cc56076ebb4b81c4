/*
 * After 0.2 s and then every 0.1 s, sets the slider to the local player's path distance divided by
 * the first spline's length; 250 of 1000 shows 0.25.
 */
using UnityEngine;

public class MultiplayerRaceProgress : MonoBehaviour 
{
	public MegaShape trackPath;
	public MegaShapeFollow pathFollower;
	public UISlider raceProgress;
	
	float trackLength;

	void Start () 
	{
		trackLength = trackPath.splines[0].length;
		pathFollower = MultiplayerController.instance.pathFollower;
		InvokeRepeating("UpdateProgress",0.2f,0.1f);
	}
	
	private void UpdateProgress()
	{
		raceProgress.ForceUpdate();
		raceProgress.sliderValue = pathFollower.distance/trackLength;
	}
}
