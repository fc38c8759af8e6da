// Stand-in for the analytics service: prints each event.
using System;

public static class DWATTHelper
{
	public static void logEvent(string eventName, params object[] args)
	{
		Console.WriteLine("event " + eventName + " " + string.Join(" ", args));
	}

	public static void startStageEvent(string stage)
	{
		Console.WriteLine("event stage start " + stage);
	}

	public static void endStageEvent(bool isSuccess, int score)
	{
		Console.WriteLine("event stage end " + isSuccess + " " + score);
	}
}
