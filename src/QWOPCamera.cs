/*
 * Switches the camera between riding on the horse and moving freely. When detachCamera turns on,
 * the camera is unparented and its LookAtTarget is enabled, and each frame its height eases toward
 * 0.5. When the flag turns off, it is re-parented to horseTransform.
 */
using UnityEngine;

public class QWOPCamera : MonoBehaviour {
    
    public bool detachCamera;
    public MegaShapeFollow horseFollow;
    public Transform horseTransform;
	bool isDetachedCam;
    
    LookAtTarget lookAtTarget;

	void Start () {
        lookAtTarget = gameObject.GetComponent<LookAtTarget>();
    }
	
	void Update () {
		// isDetachedCam makes each switch run once per change of the flag rather than every frame.
		if(detachCamera && !isDetachedCam) {
            transform.parent = null;
            lookAtTarget.enabled = true;
            isDetachedCam = true;
		}
		else if(!detachCamera && isDetachedCam) {
            transform.parent = horseTransform;
            isDetachedCam = false;
        }
        if(detachCamera) {
			// LookAtTarget sits on this same object, so this moves the camera itself five percent
			// of the way toward height 0.5 each frame.
			lookAtTarget.transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, 0.5f, transform.position.z), 0.05f);
        }
    }
}
