/*
 * Drives a computer racer. After RaceStart, AICore runs every 0.2 seconds to steer around the
 * racer ahead and to recover whip strength, and Whip keeps rescheduling itself to fire speed
 * bursts. Lateral decisions start only after ConvergeStart has been called.
 */
using UnityEngine;
using System;

public class AIController : RacerController
{
	private bool convergeStart = false;
	private bool commitToOvertakeOnRight = false;
	private bool freezelateral = false;
	private float whipInterval;
	private float lastWhipTime;
	private float whipRecycleMultiplier;
	private float whipEffectiveness = 1f;
	
	void Start()
	{
		base.Start();
	}
	
	void RaceStart()
	{
		StartRunning();
		InvokeRepeating("AICore", 0.01f, 0.2f);
		
		SetupWhipInterval();
		
	}
	
	public void ConvergeStart()
	{
		convergeStart = true;
	}
	
	void AICore()
	{
		if (convergeStart) {
			
			bool frontClear = !RaycastFront();
			bool faster = false;
			if (!frontClear)
				faster = IsFasterThanFront();
				
			bool leftClear = !RaycastLeft();
			bool rightClear = !RaycastRight();
			
			// faster is only computed when the front is blocked, so an open front also ends the
			// overtake. The racer then holds its lateral position for 6 seconds before it drifts
			// left again.
			if (commitToOvertakeOnRight && rightClear) {
				MoveRight();
				if (!faster) {
					commitToOvertakeOnRight = false;
					
					freezelateral = true;
					Invoke("UnfreezeLateral", 6);
				}
			}
			else if (!frontClear && faster) {
				if (rightClear) {
					commitToOvertakeOnRight = true;
					MoveRight();
				}
				else {
					TakeOnFrontRacerSpeed();
					StopLateralMovement();
				}
			}
			else if (leftClear && !IsInInnerMostLane() && !freezelateral) {
				MoveLeft();
			}
			else
				StopLateralMovement();
		}
		
		UpdateWhipEffectiveness();
	}
	
	void UnfreezeLateral()
	{
		freezelateral = false;
	}
	
	void Whip()
	{
		Invoke("Whip", whipInterval + UnityEngine.Random.Range(-3f, 3f));
		
		if (overallOverideSpeed <= 0) {
			lastWhipTime = Time.realtimeSinceStartup;
			Burst(whipEffectiveness);
			
			// Each whip costs 0.3, so from 1 the value goes 0.7, 0.4, 0.1 and then -0.2, until the
			// next UpdateWhipEffectiveness clamps it back into 0 to 1.
			whipEffectiveness -= 0.3f;
		}
	}
	
	void SetupWhipInterval()
	{
		float trackLength = pathFollower.Targets[0].shape.splines[0].length;
		float runTime = trackLength / baseSpeed;
		
		// Example: a 1000-unit spline at baseSpeed 10 gives a 100-second run. With whipCount 5, a
		// whip is due about every 20 seconds, plus or minus 3.
		whipInterval = (runTime / whipCount);
		
		whipRecycleMultiplier = 1f / whipRecycleTime;
		
		// invoke initial whip
		Whip();
	}
	
	void UpdateWhipEffectiveness()
	{
		float deltaTime = Time.realtimeSinceStartup - lastWhipTime;
		// Resetting this on every tick makes deltaTime the time since the last tick or whip, about
		// 0.2 seconds. With whipRecycleTime 2, that adds about 0.1 per tick.
		lastWhipTime = Time.realtimeSinceStartup;
		
		whipEffectiveness = Mathf.Clamp01(whipEffectiveness + (deltaTime * whipRecycleMultiplier));
	}
}
