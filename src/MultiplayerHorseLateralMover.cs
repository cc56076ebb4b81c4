using UnityEngine;

public class MultiplayerHorseLateralMover : HorseLateralMover {
	
	// Use this for initialization
	void Awake () {
		base.Awake();
	}
	
	// Update is called once per frame
	void Update () {
		base.Update();
	}
	
	/// <summary>
	/// Stops normal lateral motion, then targets the current x plus lateralPosX, clamped between
	/// outerMostX and innerMostX.
	/// </summary>
	public void OnCollisionMoveLeft(float lateralPosX){		
		
		Stop();
		targetX = thisTransform.localPosition.x + lateralPosX;		
		MEnableUpdate(true);		
	}
	
	void MEnableUpdate(bool scriptEnable){
		
		if(scriptEnable){			
			InvokeRepeating("RunScript", 0.02f, 0.02f);
		}else{			
			CancelInvoke("RunScript");
		}
		
	}
	
	/// <summary>
	/// Repeats every 0.02 s; each step lerps by deltaTime*speed, so speed 10 at 0.02 s covers 20%
	/// of the remaining gap.
	/// </summary>
	void RunScript(){
			currX = thisTransform.localPosition.x;
			float newPosX = Mathf.Clamp(Mathf.Lerp(currX, targetX, Time.deltaTime * speed), outerMostX, innerMostX);		
			thisTransform.localPosition = new Vector3(newPosX, thisTransform.localPosition.y, thisTransform.localPosition.z);
			// Within 0.01 of the target the pending step is cancelled.
			if (Mathf.Abs(newPosX - targetX) <= 0.01f) {	
				MEnableUpdate(false);
			}
	}
}
