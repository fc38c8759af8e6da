// Stand-in for the Unity engine: Time, read from the player loop.
namespace UnityEngine
{
	public static class Time
	{
		public static float time
		{
			get { return PlayerLoop.time; }
		}
	}
}
