/*
 * Counts a race time down to zero and shows what is left on a label as minutes, seconds and
 * hundredths. Start fills timeLeft from raceTime and clears the static startTime flag, so the
 * countdown only runs once other code sets startTime. The static formatters are also usable
 * without an instance.
 */
using UnityEngine;
using System;

public class TrainingTimer : MonoBehaviour
{
    public UILabel label;
    public float raceTime;
    public static float timeLeft;
    public static bool startTime;

    // Use this for initialization
    void Start()
    {
        label.text = ConvertToReadableStr(raceTime);
        timeLeft = raceTime;
        startTime = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (startTime)
        {
            // The clamp stops the countdown at zero instead of letting it go negative.
            timeLeft = Mathf.Clamp(timeLeft - Time.deltaTime, 0, raceTime);
            label.text = ConvertToReadableStr(timeLeft);
        }
    }

    public static string ConvertToReadableStr(float time)
    {
        int minutes = Mathf.FloorToInt(time / 60);
        float seconds = time - (minutes * 60);

        // For 75.5 seconds, minutes is 1 and seconds is 15.5, formatted "15.50" then "15:50",
        // giving "01:15:50".
        string secondsStr = seconds.ToString("00.00", System.Globalization.CultureInfo.InvariantCulture).Replace(".", ":");
        string minutesStr = minutes.ToString("D2");

        return minutesStr + ":" + secondsStr;
    }

    public static string ConvertToReadableStrDetailed(float time)
    {
        int minutes = Mathf.FloorToInt(time / 60);
        float seconds = time - (minutes * 60);

        // Same as above with three decimal places, so 75.5 gives "01:15:500".
        string secondsStr = seconds.ToString("00.000", System.Globalization.CultureInfo.InvariantCulture).Replace(".", ":");
        string minutesStr = minutes.ToString("D2");

        return minutesStr + ":" + secondsStr;
    }
}
