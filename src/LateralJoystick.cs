/*
 * Turns a drag on a UI knob into horizontal steering. OnPress and OnDrag move the knob inside a
 * circle and store its offset normalized by radius. Every 0.2 seconds, CheckJoystickPress forwards
 * the x offset to the player's lateral movement. Pressing also switches the race camera to the
 * back view, and releasing returns it to the sequence after 5 seconds.
 */
using UnityEngine;

public class LateralJoystick : MonoBehaviour
{
	PlayerController playerController;
	
	public float radius = 2.0f;
	public Vector3 scale = Vector3.one;

	private Plane mPlane;
	private Vector3 mLastPos;

	private UIPanel mPanel;
	
	private Vector3 center;
	
	[HideInInspector]
	public Vector2 position = Vector2.zero;
	private bool joystickPressed;
	
	void Start()
	{
		center = transform.localPosition;
		playerController = PlayerController.instance;
		
		InvokeRepeating("CheckJoystickPress", 0.2f, 0.2f);
	}

	void OnPress (bool pressed)
	{
		joystickPressed = pressed;
		
		if (enabled && gameObject.activeInHierarchy)
		{
			if (pressed)
			{
				mLastPos = UICamera.lastHit.point;
				// A plane facing the camera through the touch point, so later drags can be
				// projected onto it.
				mPlane = new Plane(Vector3.back, mLastPos);
			}
			else
			{
				transform.localPosition = center;
				position = Vector2.zero;
			}
		}
		
		if (pressed) {
			CancelInvoke("CameraBackToSequence");
			RaceCameraController.instance.BackView();
		}
		else {
			// Pressing again within the 5 seconds cancels this return.
			Invoke("CameraBackToSequence", 5f);
		}
	}


	void OnDrag (Vector2 delta)
	{
		if (enabled && gameObject.activeInHierarchy)
		{
			UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;
			
			Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.currentTouch.pos);
			float dist = 0f;

			if (mPlane.Raycast(ray, out dist))
			{
				Vector3 currentPos = ray.GetPoint(dist);
				Vector3 offset = currentPos - mLastPos;
				mLastPos = currentPos;

				if (offset.x != 0f || offset.y != 0f)
				{
					// The drag is converted into local space, scaled per axis, and converted back,
					// so scale applies along the knob's own axes.
					offset = transform.InverseTransformDirection(offset);
					offset.Scale(scale);
					offset = transform.TransformDirection(offset);
				}

				// Adjust the position
				offset.z = 0f;
				offset.y = 0f;
				transform.position += offset;

				// Contains the position within the circle
				float magnitude = (transform.localPosition - center).magnitude;
				
				if (magnitude > radius)
				{
					transform.localPosition = center + Vector3.ClampMagnitude(transform.localPosition - center, radius);
					
				}
				
				// Each component lies in -1 to 1. Example: a knob 1.0 right of center with radius
				// 2 gives x 0.5.
				position = new Vector2( (transform.localPosition.x - center.x) / radius,
					(transform.localPosition.y - center.y) / radius);
			}
		}
	}
	
	void CheckJoystickPress()
	{
		if (joystickPressed) {
			// While held at exactly zero x, no lateral command is sent.
			if (position.x > 0)
				playerController.MoveRight(Mathf.Abs(position.x));
			else if (position.x < 0)
				playerController.MoveLeft(Mathf.Abs(position.x));
		}
		else {
			playerController.StopLateral();
		}
	}
	
	void CameraBackToSequence()
	{
		RaceCameraController.instance.BackToSequence();
	}
}
