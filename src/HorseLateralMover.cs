/*
 * Slides a horse along its local X axis toward a target, easing the move and clamping it between
 * outerMostX and innerMostX. The component disables itself once it is within 0.01 of the target,
 * so Update only runs while a move is in progress.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(CapsuleCollider))]
public class HorseLateralMover : MonoBehaviour
{
	public float innerMostX;
	public float outerMostX = -1.3f;
	
	[HideInInspector]
	public float speed = 1f;
	
	protected float startingGateLaneFactor = -0.098f;
	
	protected float targetX, currX;

	public Transform thisTransform;

	protected void Awake()
	{
		EnableUpdate(false);
	}

	public void Move(float xDiff)
	{
		// The target is relative to the current position. A target outside the clamp range can
		// never come within 0.01, so Update keeps running until Stop is called.
		targetX = thisTransform.localPosition.x + xDiff;

		EnableUpdate(true);
	}
	
	public void MoveToIndexPosition(int index)
	{
		// Example: index 3 with innerMostX 0 gives 3 * -0.098 = -0.294.
		currX = innerMostX + (index * startingGateLaneFactor);
		thisTransform.localPosition = new Vector3(currX, thisTransform.localPosition.y, thisTransform.localPosition.z);
	}

	public void Stop()
	{
		EnableUpdate(false);
	}

	protected void Update()
	{
		currX = thisTransform.localPosition.x;
		
		float newX = Mathf.Clamp(Mathf.Lerp(currX, targetX, Time.deltaTime * speed), outerMostX, innerMostX);
		
		thisTransform.localPosition = new Vector3(newX, thisTransform.localPosition.y, thisTransform.localPosition.z);
		
		// disable update if position is close to target position
		if (Mathf.Abs(newX - targetX) <= 0.01f) {
			EnableUpdate(false);
		}
	}

	protected void EnableUpdate(bool scriptEnable)
	{
		enabled = scriptEnable;
	}

	public bool IsInnerMostLane()
	{
		// currX is only refreshed in Update and MoveToIndexPosition, so this reflects the last
		// moved frame.
		return Mathf.Abs(currX - innerMostX) <= 0.01f;
	}

	public float CurrentLane()
	{
		return currX;
	}

	public float CurrentLane01()
	{
		// Example: with currX -0.65 and outerMostX -1.3, the result is 0.5. The innermost lane at
		// 0 gives 0.
		return Mathf.Clamp01(currX / outerMostX);
	}
}
