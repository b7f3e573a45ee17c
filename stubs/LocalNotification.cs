// Stand-in for the phone notification plug-in (the OS service): it writes each request to the console.
using UnityEngine;

public static class LocalNotification
{
	public enum NotificationExecuteMode
	{
		Inexact
	}

	public static void SendNotification (int id, long delay, string title, string message, Color32 bgColor,
		bool sound, bool vibrate, bool lights, string bigIcon, NotificationExecuteMode executeMode)
	{
		Debug.Log ("Notification " + id + " in " + delay + "s: " + title + ": " + message);
	}

	public static void CancelAllNotifications ()
	{
		Debug.Log ("All notifications cancelled");
	}
}
