/*
 * Click handler that starts the race at once through the intro controller singleton.
 */
using UnityEngine;

public class SkipIntro : MonoBehaviour
{
	void OnClick ()
	{
		RaceIntroController.instance.StartRace ();
	}
}
