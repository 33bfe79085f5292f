using UnityEngine;
using System;

/// <summary>The game's local-notification wrapper: reminders to come back and play.</summary>
public class NotificationManager : SingletonMonoBehaviour<NotificationManager>
{
	public void CreateNotifEvery2Days()
	{
		LocalNotifications.Schedule("Your ramen shop misses you!", TimeSpan.FromDays(2), true);
	}

	public void CreateNotifEvery7h()
	{
		LocalNotifications.Schedule("Your customers are hungry. Open the shop!", TimeSpan.FromHours(7), true);
	}
}
