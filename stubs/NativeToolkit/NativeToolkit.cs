// Stand-in for NativeToolkit (device features: local notifications): scheduled notifications are logged and kept in memory. Not the real library; see README.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class NativeToolkit
{
	public class Notification
	{
		public int id;
		public string title;
		public string message;
		public int delayInMinutes;
		public string sound;
		public bool vibrate;
		public string smallIcon;
		public string largeIcon;
	}

	public static readonly Dictionary<int, Notification> scheduled = new Dictionary<int, Notification>();
	public static bool launchedFromNotification;

	internal static void Reset()
	{
		scheduled.Clear();
		launchedFromNotification = false;
	}

	public static void ScheduleLocalNotification(string title, string message, int id = 0, int delayInMinutes = 0, string sound = "default_sound",
		bool vibrate = false, string smallIcon = "ic_notification", string largeIcon = "ic_notification_large")
	{
		// Nothing fires after the delay, unlike the plugin, which hands the notification to the
		// device.
		scheduled[id] = new Notification { id = id, title = title, message = message, delayInMinutes = delayInMinutes, sound = sound, vibrate = vibrate, smallIcon = smallIcon, largeIcon = largeIcon };
		Debug.Log("NativeToolkit: notification " + id + " '" + title + "' in " + delayInMinutes + " min");
	}

	public static void ClearLocalNotification(int id)
	{
		scheduled.Remove(id);
		Debug.Log("NativeToolkit: notification " + id + " cleared");
	}

	public static void ClearAllLocalNotifications()
	{
		scheduled.Clear();
		Debug.Log("NativeToolkit: all notifications cleared");
	}

	/// <summary>
	/// Returns only the settable field.
	/// </summary>
	public static bool WasLaunchedFromNotification() { return launchedFromNotification; }
}
