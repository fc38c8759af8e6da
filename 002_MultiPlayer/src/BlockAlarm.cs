using System;
using PriveLio;

/// <summary>
/// The game's local reminder to come back and play.
/// </summary>
public static class BlockAlarm
{
	public static void RegisterAlarm()
	{
		LocalNotification.CancelAll();
		LocalNotification.Schedule("New puzzles are waiting for you!", TimeSpan.FromDays(1));
	}

	public static void AllUnRegister()
	{
		LocalNotification.CancelAll();
	}
}
