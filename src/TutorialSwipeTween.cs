/*
 * Moves the tutorial pointer in a straight line between consecutive points in targets. When a leg
 * finishes, it restarts on the next pair, looping back to the first leg after the last.
 */
using UnityEngine;

public class TutorialSwipeTween : UITweener
{
	//swipe params
	[HideInInspector]
	public Vector3[] targets;
	[HideInInspector]
	public int currentTarget;
	[HideInInspector]
	public Vector3 from;
	[HideInInspector]
	public Vector3 to;

	Transform mTrans;

	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

	public Vector3 position { get { return cachedTransform.position; } set { cachedTransform.position = value; } }

	protected override void OnUpdate (float factor, bool isFinished)
	{
		cachedTransform.position = from * (1f - factor) + to * factor;
		
		//set new position
		if (isFinished) {
			SetNextTarget();
		}
	}

	private void SetNextTarget ()
	{
		// With four targets, the legs run 0→1, 1→2, 2→3, then back to 0→1.
		if (currentTarget < targets.Length-2) {
			currentTarget += 1;
		}
		else {
			currentTarget = 0;
		}
		
		this.Reset();
		from = targets[currentTarget];
		to = targets[currentTarget+1];
		this.Play(true);
	}
}
