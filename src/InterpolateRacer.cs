using UnityEngine;

public class InterpolateRacer : MonoBehaviour {
	
	public Transform target;
	public float time;
	
	private Vector3 velocity;
	
	// Use this for initialization
	void Start () {	
		
	}
	
	// Update is called once per frame
	void Update () {				
		
		if(target!=null){
			transform.rotation = target.rotation;
			MoveUpdate();	
		}
	}	
	
	/// <summary>
	/// Smooths x and z toward the target and takes its height; the smoothing velocity carries over
	/// between frames. The smoothing time is deltaTime scaled by time, so time 5 at 0.02 s gives 0.1.
	/// </summary>
	public void MoveUpdate(){
		Vector3[] pos = new Vector3[4]; // 0:Current 1:Target 3:Result
		pos[0] = pos[1] = transform.position;		
		pos[1] = pos[3] = target.position;			
		float dTime = Time.deltaTime * time;
		pos[3].x = Mathf.SmoothDamp(pos[0].x, pos[1].x, ref velocity.x, dTime);
		pos[3].z = Mathf.SmoothDamp(pos[0].z, pos[1].z, ref velocity.z, dTime);
		transform.position = pos[3];
	}
}
