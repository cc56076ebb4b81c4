/*
 * Drives a horse along a path at a speed rebuilt from parts: a base, a stats bonus, a whip burst,
 * a slowdown and an optional lane drag, or a temporary override that replaces them all. ApplySpeed
 * writes the result to the path follower and to speed, which other racers read through raycasts.
 * Delayed Invoke chains fade the burst and the slowdown back to zero and end overrides. SetStats
 * derives the whip and bonus values from 0–100 stats. Static lists hold every registered racer.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(MegaShapeFollow))]
public class RacerController : MonoBehaviour
{
	public HorseLateralMover lateralMover;
	public MegaShapeFollow pathFollower;
	public RaceAnimationController animController;
	public RaceHorseSoundsController soundController;
	public ParticleController particleController;
	public Transform horseHolder;
	public LayerMask raycastMask;

	/// <summary>
	/// A positive value moves left, as passed by MoveLeft.
	/// </summary>
	public float lateralMovement = 0.5f; //local x dir
	public float lateralMovementSpeed = 1f;
	public float horseLength = 1.28f;
	public float horseWidth = 0.4f;

	protected float baseSpeed = 0.7f;

	/// <summary>
	/// Every instance's Awake replaces both lists, so registration in Start relies on all Awakes
	/// running before the first Start.
	/// </summary>
	public static List<RacerController> racers;
	public static List<RacerController> racersPlace;

	protected Transform thisTransform;
	protected GameObject thisGameObject;
	protected bool raceStarted;

	[HideInInspector]
	public RaceStats horseStats;
	[HideInInspector]
	public int whipCount;
	[HideInInspector]
	public float whipRecycleTime;

	float minWhipBurst = 0.1f;
	float maxWhipBurst = 0.15f;

	int minWhipCount = 10;
	int maxWhipCount = 20;

	float whipBurstFadeTime = 1f;

	float minWhipRecycleTime = 8f;
	float maxWhipRecycleTime = 10f;

	float whipBurst;

	float whipSlowFade = 0.05f;

	float maxStatsSpeedBonus = 0.03f;
	float starterSpeedBonus;
	float leaderSpeedBonus;
	float competitorSpeedBonus;
	float closerSpeedBonus;

	float slowDownSpeed = 0.1f;

	float laneDragFactor = 0.1f;

	[HideInInspector]
	public float speed; //this value is weak, been taken over by pathFollower

	protected float currentWhipEffectiveness;

	//speed core
	protected float currSlowDownSpeed;
	protected float currWhipSpeedBurst;
	protected float statsSpeedBonus;
	protected float overallOverideSpeed;

	//UI
	protected int whipAvailable;

	//effects
	protected bool laneDragEnabled;

	/// <summary>
	/// RaceStart is called on each registered racer by name through Invoke with no delay.
	/// </summary>
	public static void StartRace ()
	{
		foreach (RacerController horse in racers)
		{
			horse.Invoke ("RaceStart", 0f);
		}
	}

	protected float frontRaycastLength
	{
		get
		{
			return horseWidth * 2f;
		}
	}

	protected float lateralRaycastLength
	{
		get
		{
			return horseWidth * 2f;
		}
	}

	/// <summary>
	/// Local -z is the front. With length 1.28 the offset is 0.711, just past half the body (0.64),
	/// so rays start outside the horse.
	/// </summary>
	protected Vector3 frontPt
	{
		get
		{
			float localZ = horseHolder.localPosition.z - (horseLength/1.8f);
			Vector3 localV = new Vector3 (horseHolder.localPosition.x, horseHolder.localPosition.y, localZ);
			return thisTransform.TransformPoint(localV);
		}
	}
	
	protected Vector3 backPt
	{
		get
		{
			float localZ = horseHolder.localPosition.z + (horseLength/1.8f);
			Vector3 localV = new Vector3 (horseHolder.localPosition.x, horseHolder.localPosition.y, localZ);
			return thisTransform.TransformPoint(localV);
		}
	}

	/// <summary>
	/// This sits half a length forward and width/1.8 to the side, 0.222 for width 0.4.
	/// </summary>
	protected Vector3 frontLeftPt
	{
		get
		{
			float localZ = horseHolder.localPosition.z - (horseLength/2);
			float localX = horseHolder.localPosition.x - (horseWidth/1.8f);
			Vector3 localV = new Vector3 (localX, horseHolder.localPosition.y, localZ);
			return thisTransform.TransformPoint(localV);
		}
	}

	protected Vector3 frontRightPt
	{
		get
		{
			float localZ = horseHolder.localPosition.z - (horseLength/2);
			float localX = horseHolder.localPosition.x + (horseWidth/1.8f);
			Vector3 localV = new Vector3 (localX, horseHolder.localPosition.y, localZ);
			return thisTransform.TransformPoint(localV);
		}
	}

	protected void Awake ()
	{
		racers = new List<RacerController>();
		racersPlace = new List<RacerController>();
	}

	protected void Start ()
	{
		thisTransform = transform;

		thisGameObject = gameObject;

		lateralMover.speed = lateralMovementSpeed;

		racers.Add (this);
		racersPlace.Add (this);
	}

	protected void MoveLeft ()
	{
		lateralMover.Move (lateralMovement);

		if (raceStarted)
		{
			UpdateSpeed ();
		}
	}

	protected void MoveRight ()
	{
		lateralMover.Move (-lateralMovement);

		if (raceStarted)
		{
			UpdateSpeed ();
		}
	}

	protected void MoveLeftControlled (float turnForce)
	{
		lateralMover.Move (lateralMovement * Mathf.Clamp01(turnForce));

		if (raceStarted)
		{
			UpdateSpeed ();
		}
	}
	
	protected void MoveRightControlled (float turnForce)
	{
		lateralMover.Move (-lateralMovement * Mathf.Clamp01(turnForce));

		if (raceStarted)
		{
			UpdateSpeed ();
		}
	}

	protected void StopLateralMovement ()
	{
		lateralMover.Stop ();
	}

	protected void TakeOnFrontRacerSpeed ()
	{
		// Casts forward from the horse centre and, on a hit, runs at 90% of that racer's speed for
		// the override period.
		RacerController otherRacer = RaycastAndReturnObj (horseHolder.position, -Vector3.forward, frontRaycastLength);

		if (otherRacer != null)
		{
			OverideSpeed (otherRacer.speed * 0.9f);
		}
	}

	protected void TakeOnThisRacerSpeed (RacerController otherRacer)
	{
		OverideSpeed (otherRacer.speed * 0.9f);
	}

	/// <summary>
	/// Local +x counts as left here, matching MoveLeft's positive Move.
	/// </summary>
	protected bool RaycastLeft ()
	{
		//start point = centre
		bool frontCast = Raycast (frontPt, Vector3.right, lateralRaycastLength);
		bool backCast = Raycast (backPt, Vector3.right, lateralRaycastLength);

		return frontCast || backCast;
	}

	protected bool RaycastRight ()
	{
		//start point = centre
		bool frontCast = Raycast (frontPt, -Vector3.right, lateralRaycastLength);
		bool backCast = Raycast (backPt, -Vector3.right, lateralRaycastLength);

		return frontCast || backCast;
	}

	protected bool RaycastFront ()
	{
		//start point = right to left of front centre pt
		bool leftCast = Raycast (frontLeftPt, -Vector3.forward, frontRaycastLength);
		bool rightCast = Raycast (frontRightPt, -Vector3.forward, frontRaycastLength);

		return leftCast || rightCast;
	}

	/// <summary>
	/// The local direction is turned into world space so the ray follows the racer's orientation.
	/// </summary>
	protected bool Raycast (Vector3 startPt, Vector3 localDir, float distance)
	{
		//TransformDirection depends on the orientation of the object
		//TransformDirection = orientation will play into consideration
		Vector3 direction = thisTransform.TransformDirection(localDir);

		return Physics.Raycast (startPt, direction, distance, raycastMask.value);
	}

	protected RacerController RaycastAndReturnObj (Vector3 startPt, Vector3 localDir, float distance)
	{
		RaycastHit hit = new RaycastHit();
		
		//TransformDirection depends on the orientation of the object
		//TransformDirection = orientation will play into consideration
		Vector3 direction = thisTransform.TransformDirection(localDir);
		
		bool didHit = Physics.Raycast (startPt, direction, out hit, distance, raycastMask.value);

		if (didHit)
		{
			// This assumes the hit collider's parent holds the RacerController.
			return hit.transform.parent.GetComponent<RacerController>();
		}

		return null;
	}

	protected bool IsFasterThanFront ()
	{
		RacerController otherRacer = RaycastAndReturnObj (frontPt, -Vector3.forward, frontRaycastLength);
		
		if (otherRacer != null && otherRacer.speed < speed)
		{
			return true;
		}
		
		return false;
	}

	protected bool IsInInnerMostLane ()
	{
		return lateralMover.IsInnerMostLane ();
	}

	protected float CurrentLane ()
	{
		return lateralMover.CurrentLane ();
	}

	/// <summary>
	/// The override wins over everything. Otherwise, for example, 0.7 base + 0.03 bonus + 0.1 burst
	/// − 0 slowdown − 0.1×0.5 lane drag gives 0.78.
	/// </summary>
	protected float CalculateSpeed ()
	{
		//this order of operations is important
		if (overallOverideSpeed > 0f)
		{
			return overallOverideSpeed;
		}

		if (laneDragEnabled)
		{
			return baseSpeed + statsSpeedBonus + currWhipSpeedBurst - currSlowDownSpeed - (laneDragFactor * lateralMover.CurrentLane01 ());
		}
		else
		{
			return baseSpeed + statsSpeedBonus + currWhipSpeedBurst - currSlowDownSpeed;
		}
	}

	protected void OverideSpeed (float speedValue)
	{
		overallOverideSpeed = speedValue;
		// Burst and slowdown are zeroed so they do not resume once the override ends.
		currWhipSpeedBurst = 0f;
		currSlowDownSpeed = 0f;
		
		// The override lasts three seconds from the latest one and is cleared by RemoveSpeedOveride.
		CancelInvoke ("RemoveSpeedOveride");
		Invoke ("RemoveSpeedOveride", 3f);
	}

	//set horse palin speed and mega shape follower speed
	protected void ApplySpeed (float speedValue)
	{
		pathFollower.speed = speedValue;
		speed = speedValue;
	}
	
	protected void UpdateSpeed ()
	{
		ApplySpeed (CalculateSpeed ());
	}

	protected void StartRunning ()
	{
		raceStarted = true;
		UpdateSpeed ();

		animController.StartGallop ();
		soundController.StartGallop ();
		particleController.Play ();
	}

	public void EndRace ()
	{
		// The repeat starts after one second. Clearing raceStarted stops sideways moves from
		// recomputing speed.
		InvokeRepeating ("SlowDownWithoutRecover", 1f, 1f);
		soundController.StopGallop ();
		raceStarted = false;
	}
	
	void FadeBurst ()
	{
		//taper down more if still > 0
		//later whip is taken, fade is quicker, less rest from last whip
		float fadeValue;
		
		// Each tick removes the larger of 10% or 0.05, every 0.5 s. A burst capped at 0.3 gives
		// 0.03 < 0.05, so it drops 0.05 per tick and reaches zero in six ticks.
		if (currWhipSpeedBurst * 0.1f > whipSlowFade)
		{
			fadeValue = currWhipSpeedBurst * 0.1f;
		}
		else
		{
			fadeValue = whipSlowFade;
		}
		
		currWhipSpeedBurst = Mathf.Clamp(currWhipSpeedBurst - fadeValue, 0f, baseSpeed);
		UpdateSpeed();
		
		if (currWhipSpeedBurst > 0)
		{
			Invoke ("FadeBurst", 0.5f);
		}
	}
	
	void FadeSlowDown ()
	{
		float fadeValue;
		
		// Slowdown can reach baseSpeed 0.7, where 10% (0.07) beats 0.05, so large slowdowns fade
		// proportionally.
		if (currSlowDownSpeed * 0.1f > whipSlowFade)
		{
			fadeValue = currSlowDownSpeed * 0.1f;
		}
		else
		{
			fadeValue = whipSlowFade;
		}
		
		currSlowDownSpeed = Mathf.Clamp (currSlowDownSpeed - fadeValue, 0f, baseSpeed);
		UpdateSpeed();
		
		if (currSlowDownSpeed > 0f)
		{
			Invoke ("FadeSlowDown", 0.5f);
		}
	}
	
	void RemoveSpeedOveride ()
	{
		overallOverideSpeed = 0f;
		// A running horse takes its own speed again at once.
		if (raceStarted)
		{
			UpdateSpeed ();
		}
	}



	void TakeBurstIntoEffect ()
	{
		// Each whip adds whipBurst×effectiveness, capped at twice whipBurst. With 0.125 and full
		// effectiveness, two whips reach the 0.25 cap. The fade then restarts one second later.
		currWhipSpeedBurst = Mathf.Clamp (currWhipSpeedBurst + (whipBurst * currentWhipEffectiveness), 0f, whipBurst * 2);
		UpdateSpeed ();
		CancelInvoke ("FadeBurst");
		Invoke ("FadeBurst", whipBurstFadeTime);
	}

	public void CollisionOnFront (RacerController otherRacer)
	{
		if (raceStarted)
		{
			TakeOnThisRacerSpeed (otherRacer);
		}
		else
		{
		}
	}
	public void CollisionOnBack ()
	{
	}

	/// <summary>
	/// A hit on one side pushes the horse the opposite way.
	/// </summary>
	public void CollisionOnLeft ()
	{
		MoveRight ();
	}
	
	public void CollisionOnRight ()
	{
		MoveLeft ();
	}

	public void SetStats (RaceStats stats)
	{
		horseStats = stats;

		// Stats are on a 0–100 scale. Burst 50 gives 0.125. Endurance 50 gives 15 whips and a 9 s
		// recycle, since higher endurance means more whips and a faster recharge.
		whipBurst = (horseStats.burst/100f * (maxWhipBurst - minWhipBurst)) + minWhipBurst;

		whipCount = Mathf.RoundToInt (horseStats.endurance/100f * (maxWhipCount - minWhipCount)) + minWhipCount;
		whipAvailable = whipCount;

		whipRecycleTime = (1 - horseStats.endurance/100f)* (maxWhipRecycleTime - minWhipRecycleTime) + minWhipRecycleTime;

		starterSpeedBonus = maxStatsSpeedBonus * (horseStats.starter/100f);
		leaderSpeedBonus = maxStatsSpeedBonus * (horseStats.leader/100f);
		competitorSpeedBonus = maxStatsSpeedBonus * (horseStats.competitor/100f);
		closerSpeedBonus = maxStatsSpeedBonus * (horseStats.closer/100f);

		// The starter bonus holds until a stats trigger switches it.
		SetEffectiveStats (EffectiveStats.Starter);
	}

	public void SlowDown ()
	{
		// Each call adds 0.1, capped at baseSpeed, and the recovery fade begins after one second.
		currSlowDownSpeed = Mathf.Clamp (currSlowDownSpeed + slowDownSpeed, 0f, baseSpeed);
		UpdateSpeed ();
		CancelInvoke ("FadeSlowDown");
		Invoke ("FadeSlowDown", whipBurstFadeTime);
	}

	public void SlowDownWithoutRecover ()
	{
		// Called once a second after EndRace, each call subtracts a further 0.05 with no fade
		// back. Once speed falls under 0.1 the repeat is cancelled and the horse stops.
		currSlowDownSpeed = Mathf.Clamp (currSlowDownSpeed + (slowDownSpeed * 0.5f), 0f, baseSpeed);
		UpdateSpeed ();

		if (speed < 0.1f)
		{
			CancelInvoke ("SlowDownWithoutRecover");
			Stop ();
		}
	}

	public void Stop ()
	{
		// Epsilon is above zero, so CalculateSpeed takes the override branch and returns almost
		// zero speed.
		overallOverideSpeed = Mathf.Epsilon;
		UpdateSpeed ();
		animController.PlayIdle ();
	}

	public void Burst (float effectiveness)
	{
		if (whipAvailable > 0)
		{
			currentWhipEffectiveness = effectiveness;
			animController.Whip ();
			soundController.Whip ();

			CancelInvoke ("FadeBurst");
			// The delay equals the current whip animation length so the speed gain lands with the
			// stroke. The fade is cancelled so the burst holds until then.
			Invoke ("TakeBurstIntoEffect", animController.jockeyAnimation [animController.currWhipPlaying].length);
		}

		whipAvailable --;
	}

	public enum EffectiveStats
	{
		None,
		Starter,
		Leader,
		Competitor,
		Closer
	}

	public void SetEffectiveStats (EffectiveStats effectiveStats)
	{
		switch(effectiveStats)
		{
		case EffectiveStats.None:
			statsSpeedBonus = 0f;
			break;
		case EffectiveStats.Starter:
			statsSpeedBonus = starterSpeedBonus;
			break;
		case EffectiveStats.Leader:
			statsSpeedBonus = leaderSpeedBonus;
			break;
		case EffectiveStats.Competitor:
			statsSpeedBonus = competitorSpeedBonus;
			break;
		case EffectiveStats.Closer:
			statsSpeedBonus = closerSpeedBonus;
			break;
		}
	}

	public void EnableLaneDrag (bool enable)
	{
		laneDragEnabled = enable;
		UpdateSpeed ();
	}
}
