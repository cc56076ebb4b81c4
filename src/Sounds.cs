/*
 * Music plays through one looping source made on first use and is muted from the saved switch.
 * Effects check their switch on each Play, so toggling them touches no source.
 */
using UnityEngine;

/// <summary>
/// The music and sound effect switches (kept in PlayerPrefs), and the sources that play them.
/// </summary>
public static class Sounds
{
	private static AudioSource bgmSource, sfxSource;

	public static bool ShouldPlayBGM()
	{
		return PlayerPrefs.GetInt("playBGM", 1) == 1;
	}

	public static bool ShouldPlaySFX()
	{
		return PlayerPrefs.GetInt("playSFX", 1) == 1;
	}

	public static void ToggleBGM()
	{
		PlayerPrefs.SetInt("playBGM", ShouldPlayBGM() ? 0 : 1);
		// BGM() creates the source if needed, and a new source already takes its mute state from
		// the switch.
		BGM().mute = !ShouldPlayBGM();
	}

	public static void ToggleSFX()
	{
		PlayerPrefs.SetInt("playSFX", ShouldPlaySFX() ? 0 : 1);
	}

	public static void Play(AudioClip clip)
	{
		if (clip == null || !ShouldPlaySFX())
			return;
		if (sfxSource == null)
			sfxSource = CreateSource("SFX");
		sfxSource.PlayOneShot(clip);
	}

	public static void BGMVolumeTo(float volume)
	{
		BGM().volume = volume;
	}

	private static AudioSource BGM()
	{
		if (bgmSource == null)
		{
			bgmSource = CreateSource("BGM");
			bgmSource.loop = true;
			bgmSource.mute = !ShouldPlayBGM();
		}
		return bgmSource;
	}

	private static AudioSource CreateSource(string name)
	{
		GameObject go = new GameObject("Sounds " + name);
		// Each source lives on an object kept across scene loads, so one pair serves the whole
		// game.
		Object.DontDestroyOnLoad(go);
		return go.AddComponent<AudioSource>();
	}
}
