/*
 * A click shows the countdown, hides the start label and disables the collider, so later clicks
 * are ignored.
 */
using UnityEngine;

public class TrainingStartController : MonoBehaviour {

    public UILabel startLabel;
    public GameObject theCountdown;


	void OnClick ()
	{
        theCountdown.SetActive(true);
        startLabel.gameObject.SetActive(false);
		GetComponent<Collider>().enabled = false;
	}

}
