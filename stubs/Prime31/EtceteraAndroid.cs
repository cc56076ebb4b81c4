// Stand-in for Prime31's Etcetera Android plugin: alerts, web views, the progress spinner and
// local notifications are logged and kept where a run can read them; a host answers an alert
// with EtceteraAndroid.ClickAlertButton.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class EtceteraAndroidManager
{
	public static event Action<string> alertButtonClickedEvent;
	internal static void Clicked(string label) { if (alertButtonClickedEvent != null) alertButtonClickedEvent(label); }
}

public static class EtceteraAndroid
{
	public static string lastAlert;
	public static string lastWebPage;
	public static bool spinnerShown;
	public static readonly List<string> notifications = new List<string>();

	public static void showAlert(string title, string message, string positiveButton) { showAlert(title, message, positiveButton, null); }
	/// <summary>
	/// Nothing appears on screen here: the alert is only stored in lastAlert and logged, and no
	/// button fires until ClickAlertButton is called. Prime31's plugin shows a native Android
	/// dialog instead.
	/// </summary>
	public static void showAlert(string title, string message, string positiveButton, string negativeButton)
	{
		lastAlert = title + ": " + message;
		Debug.Log("Alert " + lastAlert);
	}
	public static void ClickAlertButton(string label) { lastAlert = null; EtceteraAndroidManager.Clicked(label); }

	public static void showWebView(string url) { lastWebPage = url; Debug.Log("Web page " + url); }
	public static void showProgressDialog(string title, string message) { spinnerShown = true; Debug.Log("Spinner " + message); }
	public static void hideProgressDialog() { spinnerShown = false; }

	public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData)
	{
		notifications.Add(secondsFromNow + " " + title);
		Debug.Log("Notification in " + secondsFromNow + " s: " + title);
		return notifications.Count;
	}
	public static void cancelAllNotifications() { notifications.Clear(); }
}
