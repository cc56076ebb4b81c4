/*
 * Drives the horse and jockey Animation components of one racer from its RacerController speed.
 * Start puts both into idle with a random phase. StartGallop begins polling AdjustAnimationSpeed
 * every 0.1 s, and PlayIdle stops that polling. Each poll picks gallop, trot or walk from the
 * speed, cross-fades only when the gait changes, and scales playback so leg motion matches ground
 * speed. Whip plays a random whip clip on the jockey twice, using chained timed Invokes, and then
 * rejoins the horse's gallop phase.
 */
using System;
using UnityEngine;

public class RaceAnimationController : MonoBehaviour
{
	public RacerController racerController;

	public Animation horseAnimation;

	public Animation jockeyAnimation;

	public string gallopAnimName = "gallop";

	public string whipAnimName = "whip";

	public string idleAnimName = "idle";

	public string trotAnimName = "trot";

	public string walkAnimName = "walk";

	/// <summary>
	/// Reference speeds for each gait. The racer speed divided by one of these gives the playback
	/// rate for that gait.
	/// </summary>
	private float normalSpeed = 0.6f;

	private float trotSpeed = 0.4f;

	private float walkSpeed = 0.2f;

	/// <summary>
	/// Defaults to Gallop because that is the first enum value. StartGallop's Play already starts
	/// the gallop clip, so the first gallop poll triggers no cross-fade.
	/// </summary>
	private RaceAnimationController.CurrentPlayingAnim currAnim;

	[HideInInspector]
	public string currWhipPlaying = "whip1";

	private void Start()
	{
		this.PlayIdle();
		// A random start point in the gallop cycle keeps racers from moving in lockstep. The
		// jockey copies the horse's time so the rider stays in step with the horse.
		this.horseAnimation[this.gallopAnimName].time = UnityEngine.Random.Range(0f, this.horseAnimation[this.gallopAnimName].length);
		this.jockeyAnimation[this.gallopAnimName].time = this.horseAnimation[this.gallopAnimName].time;
	}

	public void StartGallop()
	{
		this.horseAnimation.Play(this.gallopAnimName);
		this.jockeyAnimation.Play(this.gallopAnimName);
		// The polling keeps running until PlayIdle cancels it.
		base.InvokeRepeating("AdjustAnimationSpeed", 0.1f, 0.1f);
	}

	public void PlayIdle()
	{
		this.horseAnimation[this.idleAnimName].time = UnityEngine.Random.Range(0f, this.horseAnimation[this.idleAnimName].length);
		// Stops gait polling so it cannot cross-fade away from idle.
		base.CancelInvoke("AdjustAnimationSpeed");
		this.horseAnimation.CrossFade(this.idleAnimName);
		this.jockeyAnimation.CrossFade(this.idleAnimName);
	}

	private void AdjustAnimationSpeed()
	{
		if (this.racerController.speed > this.trotSpeed)
		{
			this.CheckCurrentAnimIf(RaceAnimationController.CurrentPlayingAnim.Gallop);
			// Example: a speed of 0.9 gives 0.9 / 0.6 = 1.5, so the gallop plays at one and a half
			// times normal rate.
			float playbackSpeed = this.racerController.speed / this.normalSpeed;
			this.horseAnimation[this.gallopAnimName].speed = playbackSpeed;
			this.jockeyAnimation[this.gallopAnimName].speed = playbackSpeed;
		}
		else if (this.racerController.speed < this.trotSpeed && this.racerController.speed > this.walkSpeed)
		{
			this.CheckCurrentAnimIf(RaceAnimationController.CurrentPlayingAnim.Trot);
			// Example: a speed of 0.3 gives 0.3 / 0.4 = 0.75.
			float playbackSpeed = this.racerController.speed / this.trotSpeed;
			this.horseAnimation[this.trotAnimName].speed = playbackSpeed;
			this.jockeyAnimation[this.trotAnimName].speed = playbackSpeed;
		}
		else
		{
			this.CheckCurrentAnimIf(RaceAnimationController.CurrentPlayingAnim.Walk);
			float playbackSpeed = this.racerController.speed / this.walkSpeed;
			this.horseAnimation[this.walkAnimName].speed = playbackSpeed;
			this.jockeyAnimation[this.trotAnimName].speed = playbackSpeed;
		}
	}

	/// <summary>
	/// Acts only when the requested gait differs from currAnim, so polling every 0.1 s does not
	/// restart a cross-fade already under way. The jockey blends over 0.5 s.
	/// </summary>
	private void CheckCurrentAnimIf(RaceAnimationController.CurrentPlayingAnim animToPlay)
	{
		if (animToPlay != this.currAnim)
		{
			switch (animToPlay)
			{
			case RaceAnimationController.CurrentPlayingAnim.Gallop:
				this.horseAnimation.CrossFade(this.gallopAnimName);
				this.jockeyAnimation.CrossFade(this.gallopAnimName, 0.5f);
				this.currAnim = RaceAnimationController.CurrentPlayingAnim.Gallop;
				break;
			case RaceAnimationController.CurrentPlayingAnim.Trot:
				this.horseAnimation.CrossFade(this.trotAnimName);
				this.jockeyAnimation.CrossFade(this.trotAnimName, 0.5f);
				this.currAnim = RaceAnimationController.CurrentPlayingAnim.Trot;
				break;
			case RaceAnimationController.CurrentPlayingAnim.Walk:
				this.horseAnimation.CrossFade(this.walkAnimName);
				this.jockeyAnimation.CrossFade(this.trotAnimName, 0.5f);
				this.currAnim = RaceAnimationController.CurrentPlayingAnim.Walk;
				break;
			}
		}
	}

	public void Whip()
	{
		// The integer Random.Range excludes its upper bound, so the suffix is 1 or 2.
		this.currWhipPlaying = this.whipAnimName + UnityEngine.Random.Range(1, 3);
		this.jockeyAnimation.CrossFade(this.currWhipPlaying);
		// The repeat starts 0.1 s after the first play of the clip would end.
		base.Invoke("SecondaryWhip", this.jockeyAnimation[this.currWhipPlaying].length + 0.1f);
	}

	private void SecondaryWhip()
	{
		this.jockeyAnimation.Play(this.currWhipPlaying);
		base.Invoke("ContinueJockeyGallop", this.jockeyAnimation[this.currWhipPlaying].length + 0.1f);
	}

	private void ContinueJockeyGallop()
	{
		this.jockeyAnimation.CrossFade(this.gallopAnimName);
		// After whipping, the jockey jumps to the horse's current gallop time so the two are back
		// in phase.
		this.jockeyAnimation[this.gallopAnimName].time = this.horseAnimation[this.gallopAnimName].time;
	}

	private enum CurrentPlayingAnim
	{
		Gallop,
		Trot,
		Walk
	}
}
