/*
 * Eases Time.timeScale toward a target using real time, so the easing keeps its pace even when
 * game time is slowed. The component stays disabled until EaseTimeScale enables it.
 */
using UnityEngine;

public class TimeScaleController : MonoBehaviour
{
	public static TimeScaleController instance;

	float targetTimeScale;
	float easeSpeed;

	float myDelta;
	float lastRunTime;
	float t;

	void Start ()
	{
		enabled = false;

		instance = this;
	}

	void Update ()
	{
		myDelta = Time.realtimeSinceStartup - lastRunTime;
		lastRunTime = Time.realtimeSinceStartup;

		t = Mathf.Clamp01 (t + (myDelta * easeSpeed));

		// Lerping from the current scale with a growing t speeds up the approach. With speed 2, t
		// reaches 1 after 0.5 real seconds and the scale snaps to the target.
		Time.timeScale = Mathf.Lerp (Time.timeScale, targetTimeScale, t);

		if (t == 1f)
		{
			Time.timeScale = targetTimeScale;
			enabled = false;
		}
	}

	public void SetTimeScale (float timeScale)
	{
		Time.timeScale = timeScale;
	}

	public void EaseTimeScale (float timeScale, float speed)
	{
		lastRunTime = Time.realtimeSinceStartup;

		targetTimeScale = timeScale;
		easeSpeed = speed;
		t = 0f;

		enabled = true;
	}
}
