/*
 * Click handler that asks the player controller singleton to slow the horse down.
 */
using UnityEngine;

public class SlowDownButton : MonoBehaviour
{
	void OnClick ()
	{
		PlayerController.instance.SlowDown ();
	}
}
