/*
 * Settings for one camera spot, read by RaceCameraController: transform, field of view, snap or
 * blend and blend seconds, script, look-at and parenting.
 */
using UnityEngine;

public class RaceCameraPlaceholder : MonoBehaviour
{
	public Transform thisTransform;

	public MonoBehaviour scriptToExecute;

	public float fieldOfView = 60f;

	public CameraTransition transition = CameraTransition.Interpolated;

	public float interpolationTime = 0.5f;

	public bool isLookingAtTarget = true;

	public bool attachAfterInterpolation = true;
}
