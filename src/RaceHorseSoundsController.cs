/*
 * Plays one horse's gallop and whip sounds. A static list of live instances lets the pause button
 * mute or unmute all of them at once. Volume fades run in Update, which runs only while the
 * component is enabled: Tween enables it and StopTween or the end of the fade disables it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RaceHorseSoundsController : MonoBehaviour
{
	public RacerController racer;

	public AudioSource gallopSource;

	public AudioSource whipSource;

	private float t = 1f;

	private AudioSource sourceToTween;

	private float targetVolume;

	private static List<RaceHorseSoundsController> instances;

	private void Start()
	{
		if (RaceHorseSoundsController.instances == null)
		{
			RaceHorseSoundsController.instances = new List<RaceHorseSoundsController>();
		}
		RaceHorseSoundsController.instances.Add(this);
		// Starting the gallop loop at a random point keeps the horses from sounding in unison.
		this.gallopSource.time = UnityEngine.Random.Range(0f, this.gallopSource.clip.length);
	}

	// A race scene that is unloaded takes its horses out of the list.
	private void OnDestroy()
	{
		if (RaceHorseSoundsController.instances != null)
		{
			RaceHorseSoundsController.instances.Remove(this);
		}
	}

	public void StartGallop()
	{
		this.Tween(this.gallopSource, 1f);
	}

	public void StopGallop()
	{
		this.StopTween();
		this.gallopSource.volume = 0f;
	}

	public void Whip()
	{
		this.whipSource.Play();
	}

	private void Tween(AudioSource source, float vol)
	{
		this.sourceToTween = source;
		this.targetVolume = vol;
		this.t = 0f;
		base.enabled = true;
	}

	private void StopTween()
	{
		base.enabled = false;
		this.t = 1f;
	}

	private void Update()
	{
		if (this.t >= 1f)
		{
			base.enabled = false;
		}
		else
		{
			// Each frame lerps from the current volume toward the target, so the fade eases in as
			// t grows. Example: from 0 toward 1 with t = 0.5, the volume moves halfway. t gains
			// scaled deltaTime, so the fade ends after about one second of game time and stalls
			// while time scale is 0.
			this.sourceToTween.volume = Mathf.Lerp(this.sourceToTween.volume, this.targetVolume, this.t);
			this.t += Time.deltaTime;
		}
	}

	public static void ToggleSound(bool enable)
	{
		// Needs at least one controller to have run Start, because the list is created there.
		// Volumes are set directly to 0 or 1, outside any fade.
		foreach (RaceHorseSoundsController current in RaceHorseSoundsController.instances)
		{
			current.gallopSource.volume = ((!enable) ? 0 : 1);
			current.whipSource.volume = ((!enable) ? 0 : 1);
		}
	}
}
