/*
 * Detaches the camera from the horse and enables LookAtTarget when detachCamera is set, and
 * re-parents it to horseTransform when the flag clears. isDetachedCam makes each switch happen
 * only once.
 */
using UnityEngine;

public class SWIPECamera : MonoBehaviour {

	public bool detachCamera;
	public MegaShapeFollow horseFollow;
	public Transform horseTransform;

	private bool isDetachedCam;
	private LookAtTarget lookAtTarget;

	void Start ()
	{
		lookAtTarget = this.gameObject.GetComponent<LookAtTarget>();
	}

	void Update () {
		if (detachCamera) {
			if(! isDetachedCam){
				transform.parent = null;
				lookAtTarget.enabled = true;
				
				isDetachedCam = true;
			}
		}
		else if(! detachCamera){
			if(isDetachedCam){
				transform.parent	= horseTransform;
				isDetachedCam = false;
			}
		}

		if (detachCamera) {
			// lookAtTarget sits on this object, so this eases the camera's own height 5% per frame
			// toward 0.5; for example, 2.5 becomes 2.4.
			lookAtTarget.transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, 0.5f, transform.position.z), 0.05f);
		}
	}
}
