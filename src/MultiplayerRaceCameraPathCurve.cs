/*
 * Copies the local racer's speed onto a path follower every 0.1 s, and disables the follower when
 * this component is disabled.
 */
using UnityEngine;

public class MultiplayerRaceCameraPathCurve : MonoBehaviour {

	public MegaShapeFollow pathFollower;
	// Use this for initialization
	void Start () {
		InvokeRepeating("UpdateSpeed", 0.01f, 0.1f);
		pathFollower.enabled = true;
	}
	
	void UpdateSpeed () {
		
		pathFollower.speed = MultiplayerController.instance.speed;		
				
	}
	
	void OnDisable(){		
		pathFollower.enabled = false;	
	}
}
