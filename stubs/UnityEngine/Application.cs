// Stand-in for the Unity engine: Application. OpenURL and Quit print what the screen would show,
// and Quit saves the PlayerPrefs as the engine does; a test may set internetReachability to
// NotReachable.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		LinuxPlayer
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int targetFrameRate = -1;
		public static string persistentDataPath = Path.Combine(AppContext.BaseDirectory, "persistent");
		public static bool isQuitting;

		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.LinuxPlayer; }
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("open " + url);
		}

		public static void Quit()
		{
			Console.WriteLine("quit");
			PlayerPrefs.Save();
			isQuitting = true;
		}
	}
}
