/*
 * Local racer controller that exposes itself through the static instance. It ignores lateral moves
 * until ConvergeStart is called, and after that allows each move only when the raycast on that
 * side finds nothing.
 */
using UnityEngine;

public class MultiplayerController : RacerController {
	
	bool convergeStart;
	
	private float overtakeRightStartLane;
	
	public int playerID;
	
	public static MultiplayerController instance;
	
	
	/// <summary>
	/// Whichever controller wakes last becomes the instance.
	/// </summary>
	void Awake(){				
		instance = null;		
		instance = this;		
		base.Awake();
	}
	
	// Use this for initialization
	void Start () {
		base.Start();
	}
	
	void OnDisable(){		
		instance = null;
	}
	
	void RaceStart(){		
		StartRunning();
	}
	
	public void ConvergeStart(){
		convergeStart = true;
	}
	
	public void MoveLeft(float turnForce){	
		// Moves that come too early or are blocked stop lateral movement rather than being
		// ignored.
		if(convergeStart && !RaycastLeft()){						
			MoveLeftControlled(turnForce);			
			
		}else{			
			StopLateralMovement();
		}
		
	}
	
	public void MoveRight(float turnForce){
		
		if(convergeStart && !RaycastRight()){
			MoveRightControlled(turnForce);
		}else{
			StopLateralMovement();
		}
		
	}
	
	public void StopLateral(){
		StopLateralMovement();
	}
	
	public bool GetConvergeStart(){
		return convergeStart;
	}
}
