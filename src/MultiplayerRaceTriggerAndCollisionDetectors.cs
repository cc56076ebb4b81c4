/*
 * Reacts to named trigger volumes and to collisions for one racer, dispatching on the trigger
 * object's name. Start classifies the racer as AI, local player or other player. Only the local
 * player drives the camera and the finish view, other players converge on any trigger, and every
 * racer gets the stat-phase, lane-drag and finish handling. A finish crossing counts only on its
 * second valid entry. At that point the distance is reset to the first crossing, the finish is
 * recorded on the host or counted on a client, and the racer stops. Colliding with a racer ahead
 * in the same lane slows this one.
 */
using UnityEngine;
using TNet;

[RequireComponent(typeof(HorseLateralMover))]
public class MultiplayerRaceTriggerAndCollisionDetectors : MonoBehaviour 
{
	public RacerController racer;
	public MultiplayerHorseLateralMover lateralMover;
	
	bool isAI;
	AIController ai;
	MultiplayerController player;
	OtherMultiplayerController oPlayer;
	
	Transform thisTransform;
	
	int pathLoopCount = 0;
	int prefinishTrigger;
	int finishTrigger;
	
	private bool isPlayer;
	
	private int clientFinishTrigger;
	
	private float racerDist;

	void Start()
	{		
		thisTransform = transform;
		
		// A racer that is neither AI nor a MultiplayerController is cast to
		// OtherMultiplayerController.
		if(racer is AIController)
		{
			isAI = true;
			ai = (AIController)racer;	
		}
		else
		{
			isAI = false;
			if(racer is MultiplayerController)
			{
				player = (MultiplayerController)racer;
				isPlayer = true;
			}
			else
			{
				oPlayer = (OtherMultiplayerController)racer;
				isPlayer = false;
			}
		}
	}

	void OnTriggerEnter(Collider trigger) 
	{
		string triggerName = trigger.name;
		if(isPlayer)
		{
			switch(triggerName)
			{
				case "Converge Start":
					player.ConvergeStart();
					break;
				case "Proceed Next Camera":
					// Disabling the collider keeps this camera trigger from advancing the sequence
					// a second time.
					trigger.enabled = false;
					MultiplayerRaceCameraController.instance.ProceedToNext();
					break;
				case "Pre-Finish Line":
					// The first entry always counts; later ones count only once the racer is past
					// 40 along the path. That makes the count reach 2, and the finish view appear,
					// only on that later crossing.
					if(racer.pathFollower.distance > 40 || prefinishTrigger == 0)
					{
						prefinishTrigger++;
					}
					if(prefinishTrigger == 2)
					{
						MultiplayerRaceSequenceController.instance.PreFinishLine();
					}
					break;
				case "Finish Line":
					if(prefinishTrigger == 2)
					{
						MultiplayerRaceSequenceController.instance.PlayerFinishLine();
					}
					break;
				default:
					break;
			}
		}
		else if(! isAI)
		{
			// Other players' racers converge on any trigger they enter, not only "Converge Start".
			oPlayer.ConvergeStart();	
		}
		
		switch(triggerName)
		{
			case "Stats Start (Leader)":
				// finishTrigger below 1 means the finish line has not been counted yet.
				if(finishTrigger < 1)
				{
					racer.SetEffectiveStats(RacerController.EffectiveStats.Leader);
				}
				break;			
			case "Stats Start (Competitor)":
				racer.SetEffectiveStats(RacerController.EffectiveStats.Competitor);
				break;
			case "Stats Start (Closer)":
				racer.SetEffectiveStats(RacerController.EffectiveStats.Closer);
				break;
			case "Stats Start (None)":
				racer.SetEffectiveStats(RacerController.EffectiveStats.None);
				break;
			case "Lane Drag Start":
				racer.EnableLaneDrag(true);
				break;
			case "Lane Drag End":
				racer.EnableLaneDrag(false);
				break;
			case "Finish Line":
				// The distance at the first crossing is saved, and on the count of 2 the racer's
				// distance is set back to it.
				if(finishTrigger == 0)
				{
					racerDist = racer.pathFollower.distance;
				}
				if(racer.pathFollower.distance > 40 || finishTrigger == 0)
				{
					finishTrigger++;
				}
				if(finishTrigger == 2)
				{
					racer.pathFollower.distance = racerDist;
					// Only the host records finishers; clients just increment a static counter.
					if(TNManager.isHosting)
					{
						MultiplayerFinalResult.RacerFinished(racer);
					}
					else
					{
						MultiplayerFinalResult.clientFinishCount ++;
					}
					racer.EndRace();
					racer.CancelInvoke("Whip");
				}
				break;
		}	
	}
	
	void OnCollisionEnter2(Collision col)
	{
		// The collider's parent must carry a RacerController.
		RacerController other = col.transform.parent.GetComponent<RacerController>();
		// Blocked only when the other horse is within its width sideways and more than its width
		// ahead; for example width 1, lateral gap 0.5 and a lead of 1.5 qualifies.
		if(Mathf.Abs(col.transform.localPosition.x - thisTransform.localPosition.x) < other.horseWidth)
		{
			if(other.pathFollower.distance - racer.pathFollower.distance > other.horseWidth)
			{
				CollisionOnFront(other);
			}
		}
	}
	void OnCollisionEnter(Collision col)
	{
		RacerController other = col.transform.parent.GetComponent<RacerController>();
		if(Mathf.Abs(col.transform.localPosition.x - thisTransform.localPosition.x) < other.horseWidth &&
			other.pathFollower.distance - racer.pathFollower.distance > other.horseWidth)
		{
			CollisionOnFront(other);
			// The slow-down applies only on first contact; while contact continues,
			// OnCollisionStay repeats the check without slowing.
			racer.SlowDown();
		}
	}
	void OnCollisionStay(Collision col)
	{
		OnCollisionEnter2(col);
	}
	
	private void CollisionOnFront(RacerController otherRacer)
	{
		racer.CollisionOnFront(otherRacer);
	}
	private void CollisionOnBack(RacerController otherRacer)
	{
		int[] dataArr = new int[2]{GetPlayerID(otherRacer),GetPlayerID(racer)};
		GameNetworkManager.tno.SendQuickly((byte)RFC.Collision, TNet.Target.All, dataArr);
	}
	private void CollisionOnLeft()
	{
	}
	private void CollisionOnRight()
	{
	}
	
	private int GetPlayerID(RacerController rc)
	{
		if(rc is MultiplayerController)
		{
			MultiplayerController mc = (MultiplayerController)rc;
			return mc.playerID;
		}
		else
		{
			OtherMultiplayerController omc = (OtherMultiplayerController)rc;
			return omc.playerID;
		}
	}
}
