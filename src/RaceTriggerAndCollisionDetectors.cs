/*
 * Routes a racer's trigger and collision events to its RacerController. Start picks the AI or
 * player path once by the racer's runtime type, and each entered trigger is then matched by its
 * object name. Two counters let the pre-finish and finish triggers act only on their second
 * crossing. Collisions compare sideways offset and distance along the path to decide whether the
 * other horse is ahead.
 */
using UnityEngine;

[RequireComponent(typeof(HorseLateralMover))]
public class RaceTriggerAndCollisionDetectors : MonoBehaviour
{
	public RacerController racer;
	public HorseLateralMover lateralMover;

	//internal
	bool isAI;
	AIController ai;
	PlayerController player;
	
	Transform thisTransform;
	
	int pathLoopCount;

	/// <summary>
	/// Only the player branch raises this, so for AI racers it stays 0.
	/// </summary>
	int prefinishTrigger;
	/// <summary>
	/// Counted for every racer, and it also gates the leader stats trigger.
	/// </summary>
	int finishTrigger;

	void Start ()
	{
		thisTransform = transform;
		
		// The cast in either branch throws InvalidCastException unless racer is an AIController or
		// a PlayerController.
		if (racer is AIController)
		{
			isAI = true;
			ai = (AIController)racer;
		}
		else
		{
			isAI = false;
			player = (PlayerController)racer;
		}
	}

	void OnTriggerEnter (Collider trigger)
	{
		string tName = trigger.name;

		if (isAI)
		{
			switch (tName)
			{
			case "Converge Start":
					ai.ConvergeStart ();
					pathLoopCount++;
					break;
			}
		}
		else
		{
			switch (tName)
			{
			case "Converge Start":
				player.ConvergeStart ();
				break;
			case "Proceed Next Camera":
				trigger.enabled = false;
				RaceCameraController.instance.ProceedToNext ();
				break;
			case "Pre-Finish Line":
				prefinishTrigger ++;
				// The first pass is ignored and the second one starts the pre-finish sequence.
				if (prefinishTrigger == 2)
				{
					RaceSequenceController.instance.PreFinishLine ();
				}
				break;
			case "Finish Line":
				// This runs before the shared switch below raises finishTrigger for the same
				// trigger.
				if (prefinishTrigger == 2)
				{
					RaceSequenceController.instance.PlayerFinishLine ();
				}
				break;
			} 
		}

		switch (tName)
		{
		case "Stats Start (Leader)":
				// Leader stats apply only before the racer has crossed the finish line once.
				if (finishTrigger < 1)
				{
					racer.SetEffectiveStats (RacerController.EffectiveStats.Leader);
				}
				break;
		case "Stats Start (Competitor)":
				racer.SetEffectiveStats (RacerController.EffectiveStats.Competitor);
				break;
		case "Stats Start (Closer)":
				racer.SetEffectiveStats (RacerController.EffectiveStats.Closer);
				break;
		case "Stats Start (None)":
				racer.SetEffectiveStats (RacerController.EffectiveStats.None);
				break;
		case "Lane Drag Start":
				racer.EnableLaneDrag (true);
				break;
		case "Lane Drag End":
				racer.EnableLaneDrag (false);
				break;
		case "Finish Line":
				finishTrigger ++;
				// First crossing sets 1 and second sets 2, which records the finish and ends the
				// race; a third crossing reaches 3 and repeats nothing.
				if (finishTrigger == 2)
				{
					RaceData.RacerFinished (racer);
					racer.EndRace ();
					racer.CancelInvoke ("AICore");
					racer.CancelInvoke ("Whip");
				}
				break;
		}
	}

	void OnCollisionEnter (Collision col)
	{
		Vector3 hitPt = thisTransform.InverseTransformPoint(col.contacts[0].point);
		// The other collider's parent must carry a RacerController.
		RacerController otherRacer = col.transform.parent.GetComponent<RacerController>();

		// The horses overlap sideways when their x gap is under the other's width. Then, with
		// width 0.4, the other being 0.5 further along counts as front and 0.2 counts as back. An
		// exact 0.4 matches neither branch.
		if (Mathf.Abs(col.transform.localPosition.x - thisTransform.localPosition.x) < otherRacer.horseWidth)
		{
			if (otherRacer.pathFollower.distance - racer.pathFollower.distance > otherRacer.horseWidth)
			{
				CollisionOnFront (otherRacer);
			}
			else if (otherRacer.pathFollower.distance - racer.pathFollower.distance < otherRacer.horseWidth)
			{
				CollisionOnBack ();
			}
		}
		else
		{
		}

		// Sideways movement stops on every contact, whichever branch was taken.
		lateralMover.Stop ();
	}

	/// <summary>
	/// This repeats the contact logic on every physics step while the bodies keep touching.
	/// </summary>
	void OnCollisionStay (Collision col)
	{
		OnCollisionEnter (col);
	}

	void CollisionOnFront (RacerController otherRacer)
	{
		racer.CollisionOnFront (otherRacer);
	}

	void CollisionOnBack ()
	{
	}

	void CollisionOnLeft ()
	{
		racer.CollisionOnLeft ();
	}

	void CollisionOnRight ()
	{
		racer.CollisionOnRight ();
	}
}
