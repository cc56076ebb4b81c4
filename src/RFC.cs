/// <summary>
/// The race's network calls, by the [RFC(id)] of their receivers in GameNetworkManager; SlowDown is
/// received by MultiplayerSlowDownButton.
/// </summary>
public enum RFC
{
	Move = 1,
	MoveReverse = 2,
	Ready = 3,
	StopMove = 5,
	Collision = 6,
	SlowDown = 9
}
