/*
 * Moves the race camera between RaceCameraPlaceholder spots, either by snapping or by blending
 * position, angles and field of view over a set time in LateUpdate. When the camera arrives, it
 * can parent itself to the spot and switch on that spot's script. It can also keep turning to face
 * the player's horse. ProceedToNext steps through the cameraPlacements sequence; BackView and
 * FinishLineView jump to fixed spots, and BackToSequence returns to the current sequence entry.
 * Start needs PlayerController.instance to be set, because it moves the on-horse camera rig under
 * the player's horse holder.
 */
using UnityEngine;

public class RaceCameraController : MonoBehaviour
{
	public static RaceCameraController instance;

	public Camera raceCamera;

	public RaceCameraPlaceholder[] cameraPlacements;

	public RaceCameraPlaceholder backCameraPlacement;

	public RaceCameraPlaceholder finishCameraPlacement;

	public Transform onHorseCameraPlacements;

	/// <summary>
	/// Starts at -1 so the first ProceedToNext selects entry 0. BackToSequence needs at least one
	/// ProceedToNext to have run first.
	/// </summary>
	private int currentCameraPlacementIndex = -1;

	private Transform thisTransform;

	private Vector3 previousPos = Vector3.zero;

	private Vector3 previousAngles = Vector3.zero;

	private RaceCameraPlaceholder currentCameraPlacement;

	private bool interpolating;

	private float interpolationT;

	/// <summary>
	/// Holds the blend duration in seconds. LateUpdate divides deltaTime by it to get the step per
	/// frame.
	/// </summary>
	private float interpolationTIncrement;

	private float previousFOV;

	private bool isBackView;

	private void Awake()
	{
		RaceCameraController.instance = this;
		this.thisTransform = base.transform;
	}

	private void Start()
	{
		this.onHorseCameraPlacements.parent = PlayerController.instance.horseHolder;
		this.onHorseCameraPlacements.localPosition = Vector3.zero;
	}

	public void GoToPlacement(RaceCameraPlaceholder placement)
	{
		// Asking for the current spot does nothing, so any blend already running is not restarted.
		if (placement == this.currentCameraPlacement)
		{
			return;
		}
		if (this.currentCameraPlacement != null && this.currentCameraPlacement.scriptToExecute != null)
		{
			this.currentCameraPlacement.scriptToExecute.enabled = false;
		}
		// Unparenting first makes the blend start from the camera's world pose. It also stops the
		// previous spot from carrying the camera along.
		this.thisTransform.parent = null;
		this.currentCameraPlacement = placement;
		this.previousPos = this.thisTransform.position;
		this.previousAngles = this.thisTransform.eulerAngles;
		if (placement.transition == CameraTransition.Interpolated)
		{
			this.interpolating = true;
			this.interpolationT = 0f;
			this.interpolationTIncrement = placement.interpolationTime;
			this.previousFOV = this.raceCamera.fieldOfView;
		}
		else
		{
			this.interpolating = false;
			this.interpolationT = 1f;
			this.interpolationTIncrement = placement.interpolationTime;
			this.thisTransform.position = this.currentCameraPlacement.thisTransform.position;
			this.thisTransform.eulerAngles = this.currentCameraPlacement.thisTransform.eulerAngles;
			this.raceCamera.fieldOfView = this.currentCameraPlacement.fieldOfView;
			if (this.currentCameraPlacement.attachAfterInterpolation)
			{
				this.thisTransform.parent = this.currentCameraPlacement.thisTransform;
			}
			if (this.currentCameraPlacement.scriptToExecute != null)
			{
				this.currentCameraPlacement.scriptToExecute.enabled = true;
			}
		}
	}

	public void BackView()
	{
		this.GoToPlacement(this.backCameraPlacement);
		this.isBackView = true;
	}

	public void FinishLineView()
	{
		this.GoToPlacement(this.finishCameraPlacement);
	}

	public void BackToSequence()
	{
		this.GoToPlacement(this.cameraPlacements[this.currentCameraPlacementIndex]);
		this.isBackView = false;
	}

	public void ProceedToNext()
	{
		this.currentCameraPlacementIndex++;
		// The last entry in cameraPlacements is never selected by this method; the index stays on it.
		if (this.currentCameraPlacementIndex >= this.cameraPlacements.Length - 1)
		{
			this.currentCameraPlacementIndex = this.cameraPlacements.Length - 1;
			return;
		}
		if (this.cameraPlacements[this.currentCameraPlacementIndex].scriptToExecute != null)
		{
			this.cameraPlacements[this.currentCameraPlacementIndex].scriptToExecute.enabled = true;
		}
		if (!this.isBackView)
		{
			// In back view the index still advances without moving the camera, so BackToSequence
			// later lands on the newest entry.
			this.GoToPlacement(this.cameraPlacements[this.currentCameraPlacementIndex]);
		}
		if (this.cameraPlacements[this.currentCameraPlacementIndex].scriptToExecute != null)
		{
			this.cameraPlacements[this.currentCameraPlacementIndex].scriptToExecute.enabled = true;
		}
	}

	private void LateUpdate()
	{
		if (this.interpolating)
		{
			// Example: a duration of 0.5 s at about 0.0167 s per frame adds about 0.033 per frame,
			// so the blend reaches 1 after about 30 frames. Because this uses scaled deltaTime,
			// slow motion stretches the blend.
			this.interpolationT = Mathf.Clamp01(this.interpolationT + Time.deltaTime / this.interpolationTIncrement);
			this.thisTransform.position = Vector3.Lerp(this.previousPos, this.currentCameraPlacement.thisTransform.position, this.interpolationT);
			this.raceCamera.fieldOfView = Mathf.Lerp(this.previousFOV, this.currentCameraPlacement.fieldOfView, this.interpolationT);
			// LerpAngle takes the shorter way round on each axis, so 350° to 10° passes through 0°
			// instead of sweeping back through 180°.
			float lerpedX = Mathf.LerpAngle(this.previousAngles.x, this.currentCameraPlacement.thisTransform.eulerAngles.x, this.interpolationT);
			float lerpedY = Mathf.LerpAngle(this.previousAngles.y, this.currentCameraPlacement.thisTransform.eulerAngles.y, this.interpolationT);
			float lerpedZ = Mathf.LerpAngle(this.previousAngles.z, this.currentCameraPlacement.thisTransform.eulerAngles.z, this.interpolationT);
			this.thisTransform.eulerAngles = new Vector3(lerpedX, lerpedY, lerpedZ);
			if (this.interpolationT >= 1f)
			{
				this.interpolating = false;
				if (this.currentCameraPlacement.attachAfterInterpolation)
				{
					this.thisTransform.parent = this.currentCameraPlacement.thisTransform;
				}
				if (this.currentCameraPlacement.scriptToExecute != null)
				{
					this.currentCameraPlacement.scriptToExecute.enabled = true;
				}
			}
		}
		// Look-at waits until the blend is over; after that it overrides the spot's rotation every
		// frame.
		if (this.currentCameraPlacement != null && this.currentCameraPlacement.isLookingAtTarget && !this.interpolating)
		{
			this.thisTransform.LookAt(PlayerController.instance.horseHolder.position);
		}
	}
}
