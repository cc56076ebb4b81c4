/*
 * Turns drags on a UI handle into a sideways-only joystick value and, every 0.2 seconds,
 * broadcasts a move, reverse-move or stop message for the local player. OnPress records where the
 * touch hit and builds a plane through that point. OnDrag raycasts each touch onto that plane,
 * moves the handle by the horizontal part of the change, clamps it within radius of its start and
 * stores the normalized offset in position. The repeating CheckJoystickPress reads joystickPressed
 * and position. Pressing also switches the race camera to its back view, and releasing schedules
 * the return to the camera sequence five seconds later.
 */
using UnityEngine;
using TNet;

public class MultiplayerLateralJoystick : MonoBehaviour 
{
	private MultiplayerController playerController;
	public float radius = 2.0f;
	public Vector3 scale = Vector3.one;
	
	private Plane mPlane;
	private Vector3 mLastPos;
	
	private UIPanel mPanel;
	private Vector3 center;
	
	private bool joystickPressed;
	
	[HideInInspector]
	public Vector2 position;
	
	// Use this for initialization
	void Start () 
	{
		// The start position is the centre that the handle snaps back to, and the origin for
		// clamping and for position.
		center = transform.localPosition;
		playerController = MultiplayerController.instance;
		// Repeats every 0.2 s for the component's life, so messages go out at that rate whether or
		// not the handle moves.
		InvokeRepeating("CheckJoystickPress",0.2f, 0.2f);
	}
	
	void OnPress (bool pressed) 
	{
		joystickPressed = pressed;
		
		if (enabled && gameObject.activeInHierarchy) 
		{
			if (pressed)
			{
				mLastPos = UICamera.lastHit.point;
	            // The plane faces Vector3.back through the hit point, so later drag rays land at
	            // the same depth as the first touch.
	            mPlane = new Plane(Vector3.back, mLastPos);
			}
			else
			{
				transform.localPosition = center;
				position = Vector2.zero;
			}
		}
		if(pressed)
		{
			// Cancelling a pending return means that releasing and pressing again within five
			// seconds keeps the back view instead of bringing the sequence camera back.
			CancelInvoke("CameraBackToSequence");
			MultiplayerRaceCameraController.instance.BackView();
		}
		else
		{			
			Invoke("CameraBackToSequence",5.0f);
		}
	}

	void OnDrag (Vector2 delta) 
	{
		if (enabled && gameObject.activeInHierarchy) {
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
					offset = transform.InverseTransformDirection(offset);
					offset.Scale(scale);
					offset = transform.TransformDirection(offset);
				}
				
				// Only the x component is kept, so the handle moves purely sideways: a scaled
				// offset of (0.3, 0.5, 0) moves it 0.3 along x.
				offset.z = 0f;
				offset.y = 0f;
				transform.position += offset;
				
				// The handle stays within radius of its start position.
				float mag = (transform.localPosition - center).magnitude;
				
				
				if (mag > radius)
				{
					transform.localPosition = center + Vector3.ClampMagnitude(transform.localPosition - center,radius);
				}
				// Dividing by radius maps the clamped offset onto -1..1; with radius 2, a handle 1
				// unit right of centre gives x = 0.5.
				position = new Vector2(
					(transform.localPosition.x - center.x)/radius,
					(transform.localPosition.y - center.y)/radius); 
			}
		}
	}

	private void CheckJoystickPress()
	{
		// Once the result screen reports game over, nothing more is sent, not even a stop.
		if(MultiplayerFinalResult.instance != null)
		{
			if(MultiplayerFinalResult.instance.IsGameOver())
			{
				return;
			}
		}
		if(joystickPressed)
		{
			// The sign of position.x picks the message and its absolute value is sent as the
			// strength, so x = -0.5 sends MoveReverse with 0.5. Exactly 0 sends nothing while the
			// handle is pressed.
			if(position.x > 0)
			{
				// Online uses Send and otherwise SendQuickly; both target every client.
				if(LobbyConnectionManager.instance.isOnline)
				{					
					GameNetworkManager.tno.Send((byte)RFC.Move,TNet.Target.All, new object[]{TNManager.playerID, Mathf.Abs(position.x)});
				}
				else
				{
					GameNetworkManager.tno.SendQuickly((byte)RFC.Move,TNet.Target.All, new object[]{TNManager.playerID, Mathf.Abs(position.x)});
				}
			}
			else if (position.x < 0)
			{
				if(LobbyConnectionManager.instance.isOnline)
				{
					GameNetworkManager.tno.Send((byte)RFC.MoveReverse,TNet.Target.All, new object[]{TNManager.playerID, Mathf.Abs(position.x)});
				}
				else
				{
					GameNetworkManager.tno.SendQuickly((byte)RFC.MoveReverse,TNet.Target.All, new object[]{TNManager.playerID, Mathf.Abs(position.x)});
				}
			}
			
		}
		else
		{
			if(LobbyConnectionManager.instance.isOnline)
			{
				GameNetworkManager.tno.Send((byte)RFC.StopMove,TNet.Target.All, new object[]{TNManager.playerID});
			}
			else
			{
				GameNetworkManager.tno.SendQuickly((byte)RFC.StopMove,TNet.Target.All, new object[]{TNManager.playerID});
			}
		}
	}
	
	private void CameraBackToSequence()
	{
		MultiplayerRaceCameraController.instance.BackToSequence();
	}
}
