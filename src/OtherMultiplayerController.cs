/*
 * Represents another player's racer on this device. Sideways moves are accepted only after
 * ConvergeStart, and a move toward a side whose raycast hits something stops sideways motion
 * instead. The static instance is the last one awakened, and disabling any instance clears it.
 */
using UnityEngine;
using TNet;

public class OtherMultiplayerController : RacerController
{
    private bool convergeStart;
    private float overtakeRightStartLane;
    //NET
    public int playerID;
    //INSTANCE
    public static OtherMultiplayerController instance;
	
    private float ownerDistance;

    protected void Awake()
    {
        instance = null;
        instance = this;
        base.Awake();
    }

    void Start()
    {
		base.Start();
	}

    private void RaceStart()
    {
        StartRunning();
    }

    public void ConvergeStart()
    {
        convergeStart = true;
    }

    public void MoveLeft(float turnForce)
    {
        if (convergeStart && !RaycastLeft())
        {
            MoveLeftControlled(turnForce);
        }
        else
        {
            StopLateralMovement();
        }
    }

    public void MoveRight(float turnForce)
    {
        if (convergeStart && !RaycastRight())
        {
            MoveRightControlled(turnForce);
        }
        else
        {
            StopLateralMovement();
        }
    }

    public void StopLateral()
    {
        StopLateralMovement();
    }

    protected void OnDisable()
    {
        instance = null;
    }
}
