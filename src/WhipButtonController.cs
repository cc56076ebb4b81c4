/*
 * Whip button: t is a 0–1 recharge that refills over the horse's whipRecycleTime and sets both the
 * fill and the hue. A click passes t to Burst as the whip's effectiveness and lowers it by 0.3,
 * until the count from SetStats runs out.
 */
using UnityEngine;

public class WhipButtonController : MonoBehaviour
{
	public UISprite whipButtonBG;
	public UILabel whipCountLabel;
	public UITweener zeroWhipTween;

	float t = 1f;
	float hFactor = 0.285575f;
	float constantS = 0.79f;
	float constantB = 1f;

	float speedMultiplier;

	int whipCount = 20;

	PlayerController playerController;

	void Start ()
	{
		playerController = PlayerController.instance;

		whipCount = playerController.whipCount;
		speedMultiplier = 1f/playerController.whipRecycleTime;
		UpdateWhipCount ();
	}

	void Update ()
	{
		// The hue runs from 0 when empty to 0.285575 when full.
		whipButtonBG.color = new HSBColor (t * hFactor, constantS, constantB).ToColor ();
		t = Mathf.Clamp01 (t + (Time.deltaTime * speedMultiplier));
		whipButtonBG.fillAmount = t;

		if (t == 1f)
		{
			enabled = false;
		}
	}

	void OnClick ()
	{
		if (whipCount > 0)
		{
			playerController.Burst (t);
			// A full bar gives effectiveness 1 and leaves 0.7, so an immediate second tap whips at
			// 0.7.
			t = Mathf.Clamp01 (t - 0.3f);

			whipCount--;
			UpdateWhipCount ();

			enabled = true;
		}
		else
		{
			zeroWhipTween.Reset ();
			zeroWhipTween.Play (true);
		}
	}

	void UpdateWhipCount ()
	{
		whipCountLabel.text = whipCount.ToString ();
	}
}
