/*
 * Every 0.1 seconds, makes the camera's path follower match the player's speed, and enables the
 * follower only while this component is active.
 */
using UnityEngine;

public class RaceCameraPathCurve : MonoBehaviour
{
	public MegaShapeFollow pathFollower;
	
	void Start()
	{
		InvokeRepeating("UpdateSpeed", 0.01f, 0.1f);
		pathFollower.enabled = true;
	}
	
	void UpdateSpeed()
	{
		pathFollower.speed = PlayerController.instance.speed;
	}
	
	void OnDisable()
	{ 
		pathFollower.enabled = false;
	}
}
