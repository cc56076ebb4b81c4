/*
 * Shows one star in a dim or lit state by setting its material's _Emission and _Color. Start
 * clears isTriggered and lights result stars at once. ActivateStar lights a star, plays its
 * animations and sound, and sets isTriggered, which TrainingStarController checks so that each
 * star counts only once.
 */
using UnityEngine;

public class TrainingStar : MonoBehaviour {

	public Animation starAnim;
	public Renderer starRend;
	public bool isTriggered;
	public bool isResultStar;

	public AudioClip starSound;

	void Start () {
		isTriggered = false;

		if (isResultStar) {
			ActivateStar();
		} else {
			DeactivateStar();
		}
	}

	void DeactivateStar ()
	{
		starRend.material.SetColor("_Emission", new Color(0.39215686f, 0.39215686f, 0.39215686f) );
		starRend.material.SetColor("_Color", new Color(0.70588235f, 0.70588235f, 0.70588235f) );
	}

	public void ActivateStar ()
	{
		starRend.material.SetColor("_Emission", new Color(0.35294118f, 0.15686275f, 0f) );
		starRend.material.SetColor("_Color", new Color(0.98039216f, 0.49019608f, 0.03921569f) );
		starAnim.CrossFade("StarActive");
		starAnim.CrossFadeQueued("StarPingPong", 0.3f, QueueMode.CompleteOthers);
		isTriggered = true;

		ActivateSound();
	}
	
	void ShowPlusOne ()
	{
		transform.FindChild("PlusOne").gameObject.SetActive(true);
	}

	void ActivateSound ()
	{
		Sounds.Play (starSound);
	}

}
