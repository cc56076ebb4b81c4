/*
 * Counts race time in scaled seconds while enabled and shows it on a label. It also provides
 * static formatters for times.
 */
using System;
using UnityEngine;

public class RaceTimerController : MonoBehaviour
{
	public UILabel label;

	public static float raceTime;

	private void Start()
	{
		// The clock is static, so it is reset for each new scene.
		RaceTimerController.raceTime = 0f;
	}

	private void Update()
	{
		// Scaled time makes slow motion and pauses slow or stop the clock.
		RaceTimerController.raceTime += Time.deltaTime;
		this.label.text = RaceTimerController.ConvertToReadableStr(RaceTimerController.raceTime);
	}

	public static string ConvertToReadableStr(float time)
	{
		int minutes = Mathf.FloorToInt(time / 60f);
		float seconds = time - (minutes * 60);
		// Invariant culture guarantees a '.' to replace. Example: 75.5 s gives 1 minute and
		// "15.50", so the result is "01:15:50".
		string secondsText = seconds.ToString("00.00", System.Globalization.CultureInfo.InvariantCulture).Replace(".", ":");
		return minutes.ToString("D2") + ":" + secondsText;
	}

	public static string ConvertToReadableStrDetailed(float time)
	{
		int minutes = Mathf.FloorToInt(time / 60f);
		float seconds = time - (minutes * 60);
		string secondsText = seconds.ToString("00.000", System.Globalization.CultureInfo.InvariantCulture).Replace(".", ":");
		return minutes.ToString("D2") + ":" + secondsText;
	}

	public static string ConvertToReadableMinSec(float time)
	{
		int minutes = Mathf.FloorToInt(time / 60f);
		int seconds = Mathf.FloorToInt(time - (minutes * 60));
		// Drops fractions. Example: 75.5 s gives "01:15".
		return minutes.ToString("D2") + ":" + seconds.ToString("D2");
	}
}
