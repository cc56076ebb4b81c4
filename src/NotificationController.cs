/*
 * Schedules device reminders while the app is in the background and clears them on return. A
 * single instance survives scene loads. On pause it queues six fixed stable reminders, plus one
 * for each horse still resting according to the user XML. On resume it zeroes the badge and
 * cancels local notifications through PluginsController.
 */
using System.Collections.Generic;
using UnityEngine;

public class NotificationController : MonoBehaviour
{
    /// <summary>
    /// Singleton class. The instance of this class is globally accessible
    /// </summary>
    private static NotificationController instance;

    #region mono methods
    /// <summary>
    /// Make globally accessible to be consistent throughout the game session, unless game is destroyed
    /// </summary>
    private void Awake()
    {
        // A second copy, such as one in a reloaded scene, destroys itself, so only the first
        // instance handles pause events.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
        instance = this;
    }

    private void OnApplicationPause(bool paused)
    {
        /* when the application is paused, schedule the reminders and each horse's next available date */
        if (paused)
            this.ScheduleHorseRestNotification();
        else
            this.ResetNotifications();
    }
    #endregion

    #region private methods
    private void ScheduleHorseRestNotification()
    {
        // Delays are in seconds: 3 * 24 * 60 * 60 = 259200, which is three days. The set fires at
        // days 3, 6, 9, 12, 15 and 30.
        PluginsController.ScheduleLocalNotification(3 * 24 * 60 * 60, "Your stable is ready for more racing action!");
        PluginsController.ScheduleLocalNotification(6 * 24 * 60 * 60, "Your stable is ready for more racing action!");
        PluginsController.ScheduleLocalNotification(9 * 24 * 60 * 60, "Your stable is ready for more racing action!");
        PluginsController.ScheduleLocalNotification(12 * 24 * 60 * 60, "Your stable is ready for more racing action!");
        PluginsController.ScheduleLocalNotification(15 * 24 * 60 * 60, "Your stable is ready for more racing action!");
        PluginsController.ScheduleLocalNotification(30 * 24 * 60 * 60, "Your stable is ready for more racing action!");

        // check if the UserData.xml file exists, get the horse names in it, and set a notification for each horse
        int userXmlExist = DQData.CheckUserXMLExist();
		// The fixed reminders above are queued even without a user XML; only the per-horse ones
		// need it.
		if (userXmlExist != 1)
			return;
		
		List<Dictionary<string,string>> horseList = DQData.getHorseList();
		
		if(horseList != null && horseList.Count > 0)
		{
			// There are horses in the stable
			for(int i = 0; i < horseList.Count; i++)
			{
				// Every horse entry must contain a "name" key, because the dictionary indexer
				// throws when it is missing.
				this.SetNotificationForThisHorse(horseList[i]["name"]);
			}
		}
    }

    private void SetNotificationForThisHorse(string name)
    {
        Dictionary<string, string> horseDetails = DQData.getHorseDetails(name);

        int remainingSeconds = GetRemainingRestTimeInSeconds(horseDetails["lastRaceDT"]);
        // A horse that has already rested gets zero or a negative value and no notification.
        if (remainingSeconds > 0)
        {
            // Only the exact text "Male" selects "him."; any other gender value selects "her.".
            string gender = horseDetails["gender"] == "Male" ? "him." : "her.";
            string msg = name + " is well rested. You can now train and race with " + gender;
            PluginsController.ScheduleLocalNotification(remainingSeconds, msg);
        }
    }

    /// <summary>
    /// Gets the remaining rest time in seconds.
    /// </summary>
    /// <returns>The remaining rest time in seconds.</returns>
    /// <param name="lastRaceDT">Last race date time.</param>
    private int GetRemainingRestTimeInSeconds(string lastRaceDT)
    {
        // Empty or "0" is treated as no rest pending.
        if (string.IsNullOrEmpty(lastRaceDT) || lastRaceDT == "0")
            return 0;

        System.DateTime currentTime = System.DateTime.Now;
        // Example: a last race at 10:00 with restingTime 60 and a current time of 10:20 gives
        // 11:00 minus 10:20, which is 2400 seconds. Text that DateTime.Parse cannot read throws
        // FormatException.
        System.DateTime finishedResting = System.DateTime.Parse(lastRaceDT).AddMinutes(SelectedHorse.restingTime);
        System.TimeSpan timeUntilRested = finishedResting.Subtract(currentTime);
        return (int)timeUntilRested.TotalSeconds;
    }

    /// <summary>
    /// This method is called upon returning to the game
    /// </summary>
    private void ResetNotifications()
    {
        PluginsController.SetBadgeCount(0);
        PluginsController.CancelAllLocalNotifications();
    }
    #endregion
}
