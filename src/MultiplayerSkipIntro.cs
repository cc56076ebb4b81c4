/*
 * A click starts the race early through the intro controller's static instance.
 */
using UnityEngine;

public class MultiplayerSkipIntro : MonoBehaviour
{	
	private void OnClick()
	{
		MultiplayerRaceIntroController.instance.StartRace();
	}
}
