/*
 * A pause toggle: each click flips a static flag, swaps the button sprite, sets time scale to 0 or
 * 1 and mutes or unmutes all horse sounds.
 */
using UnityEngine;

public class RacePauseController : MonoBehaviour
{
	public UISprite thisSprite;

	public static bool paused = false;

	private void Start()
	{
		// The flag is static, so it keeps its value across scene loads unless reset here.
		RacePauseController.paused = false;
	}

	private void OnClick()
	{
		this.Handler();
	}

	public void Handler()
	{
		RacePauseController.paused = !RacePauseController.paused;
		this.thisSprite.spriteName = ((!RacePauseController.paused) ? "pause button" : "play button");
		if (RacePauseController.paused)
		{
			TimeScaleController.instance.SetTimeScale(0f);
			RaceHorseSoundsController.ToggleSound(false);
		}
		else
		{
			TimeScaleController.instance.SetTimeScale(1f);
			RaceHorseSoundsController.ToggleSound(true);
		}
	}
}
