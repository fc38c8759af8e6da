// Stand-in for the device's native side: quitting, the bundle version, the advertising id and
// local notifications (kept in a list and printed).
using System;
using System.Collections.Generic;

namespace PriveLio
{
	public static class NativeInterface
	{
		public static void ApplicationQuit()
		{
			UnityEngine.Application.Quit();
		}

		public static string GetBundleVersion()
		{
			return "1.0.0";
		}
	}

	public static class Profile
	{
		public static string ADID = "00000000-0000-0000-0000-000000000000";
	}

	public static class LocalNotification
	{
		public static List<string> scheduled = new List<string>();

		public static void Schedule(string message, TimeSpan after)
		{
			scheduled.Add(message);
			Console.WriteLine("notification in " + after + ": " + message);
		}

		public static void CancelAll()
		{
			scheduled.Clear();
			Console.WriteLine("notifications cancelled");
		}
	}
}
