/*
 * Moves the race camera between placeholder placements, either snapping at once or blending
 * position, angles and field of view over a set time. ProceedToNext walks forward through a
 * numbered sequence of placements. BackView and FinishLineView jump to dedicated placements, and
 * BackToSequence returns to the current sequence entry. GoToPlacement records the starting pose
 * and the interpolation state. LateUpdate then advances the blend each frame and, when it ends,
 * optionally parents the camera to the placement and enables that placement's script.
 */
using UnityEngine;

public class MultiplayerRaceCameraController : MonoBehaviour 
{
	public static MultiplayerRaceCameraController instance;
	
	public Camera raceCamera;
	public RaceCameraPlaceholder[] cameraPlacements;
	public RaceCameraPlaceholder backCameraPlacement;
	public RaceCameraPlaceholder finishCameraPlacement;
	
	public Transform onHorseCameraPlacements;
	
	
	
	private Transform thisTransform;
	
	private RaceCameraPlaceholder currentCameraPlacement;
	/// <summary>
	/// -1 until the first ProceedToNext, which moves it to 0.
	/// </summary>
	private int currentCameraPlacementIndex = -1;
	
	private bool interpolating;
	private float interpolationT;
	/// <summary>
	/// Holds the blend duration in seconds; LateUpdate divides frame time by it.
	/// </summary>
	private float interpolationTIncrement;
	private Vector3 previousPos = Vector3.zero;
	private Vector3 previousAngles = Vector3.zero;
	private float previousFOV;
	
	private bool isBackView;
	
	private void Awake()
	{
		instance = this;
		thisTransform = transform;
	}
	
	private void Start()
	{
		// Reparents the on-horse placements under the local player's horse holder so they travel
		// with it.
		onHorseCameraPlacements.parent = MultiplayerController.instance.horseHolder;
		onHorseCameraPlacements.localPosition = Vector3.zero;
	}
	
	public void GoToPlacement(RaceCameraPlaceholder placement)
	{
		// Requesting the current placement again does nothing, so a running blend is not
		// restarted.
		if(placement == currentCameraPlacement)
		{
			return;
		}
		
		if(currentCameraPlacement != null)
		{
			if(currentCameraPlacement.scriptToExecute != null)
			{
				currentCameraPlacement.scriptToExecute.enabled = false;
			}
		}
		
		// Unparenting first puts the recorded start pose and the blend in world space, free of any
		// earlier attachment.
		thisTransform.parent = null;
		
		currentCameraPlacement = placement;
		previousPos = thisTransform.position;
		previousAngles = thisTransform.eulerAngles;
		
		if(placement.transition == CameraTransition.Interpolated)
		{
			interpolating = true;
			interpolationT = 0f;
			interpolationTIncrement = placement.interpolationTime;
			// The FOV is recorded only for blends; the snap branch sets the target FOV directly.
			previousFOV = raceCamera.fieldOfView;
		}
		else
		{
			interpolating = false;
			interpolationT = 1f;
			interpolationTIncrement = placement.interpolationTime;
			
			thisTransform.position = currentCameraPlacement.thisTransform.position;
			thisTransform.eulerAngles = currentCameraPlacement.thisTransform.eulerAngles;
			raceCamera.fieldOfView = currentCameraPlacement.fieldOfView;
			
			if(currentCameraPlacement.attachAfterInterpolation)
			{
				thisTransform.parent = currentCameraPlacement.thisTransform;
			}
			
			if(currentCameraPlacement.scriptToExecute != null)
			{
				currentCameraPlacement.scriptToExecute.enabled = true;
			}
		}
	}
	
	public void BackView()
	{
		GoToPlacement(backCameraPlacement);
		// isBackView is set after the switch, so later ProceedToNext calls advance the index
		// without leaving the back view.
		isBackView = true;
	}
	
	public void FinishLineView()
	{
		GoToPlacement(finishCameraPlacement);
	}
	
	public void BackToSequence()
	{
		GoToPlacement(cameraPlacements[currentCameraPlacementIndex]);
		isBackView = false;
	}
	
	public void ProceedToNext()
	{
		currentCameraPlacementIndex++;
		
		// Past the last placement the index stays on it and no camera changes.
		if(currentCameraPlacementIndex >= cameraPlacements.Length)
		{
			currentCameraPlacementIndex = cameraPlacements.Length - 1;
			return;	
		}
		
		if(cameraPlacements[currentCameraPlacementIndex].scriptToExecute != null)
		{
			cameraPlacements[currentCameraPlacementIndex].scriptToExecute.enabled = true;
		}
		
		// In back view the index still advances, so BackToSequence later lands on the latest
		// sequence placement.
		if(!isBackView)
		{
			GoToPlacement(cameraPlacements[currentCameraPlacementIndex]);
		}
		
		
		if(cameraPlacements[currentCameraPlacementIndex].scriptToExecute != null)
		{
			cameraPlacements[currentCameraPlacementIndex].scriptToExecute.enabled = true;
		}
	}
	
	private void LateUpdate()
	{
		if(interpolating)
		{
			// T grows by frame time over the duration and is clamped to 1. With a 2 s duration at
			// 60 fps it rises about 0.0083 per frame and ends after 120 frames.
			interpolationT = Mathf.Clamp01(interpolationT + Time.deltaTime/interpolationTIncrement);
			
			thisTransform.position = Vector3.Lerp(previousPos, currentCameraPlacement.thisTransform.position, interpolationT);
			raceCamera.fieldOfView = Mathf.Lerp(previousFOV, currentCameraPlacement.fieldOfView, interpolationT);
			
			// LerpAngle takes the short way round on each axis, so a blend from 350 to 10 degrees
			// passes through 0 rather than 180.
			float lerpedX = Mathf.LerpAngle(previousAngles.x, currentCameraPlacement.thisTransform.eulerAngles.x, interpolationT);
			float lerpedY = Mathf.LerpAngle(previousAngles.y, currentCameraPlacement.thisTransform.eulerAngles.y, interpolationT);
			float lerpedZ = Mathf.LerpAngle(previousAngles.z, currentCameraPlacement.thisTransform.eulerAngles.z, interpolationT);
			
			thisTransform.eulerAngles = new Vector3(lerpedX, lerpedY, lerpedZ);
			
			if(interpolationT >= 1f)
			{
				interpolating = false;
				if(currentCameraPlacement.attachAfterInterpolation)
				{
					thisTransform.parent = currentCameraPlacement.thisTransform;
				}
				if(currentCameraPlacement.scriptToExecute != null)
				{
					currentCameraPlacement.scriptToExecute.enabled = true;
				}
			}
		}
		
		if(currentCameraPlacement != null)
		{
			// The look-at is applied only after the blend. It then overrides the placement's
			// angles every frame to aim at the player's horse holder.
			if(currentCameraPlacement.isLookingAtTarget && !interpolating)
			{
				thisTransform.LookAt(MultiplayerController.instance.horseHolder.position);
			}
		}
	}
}
