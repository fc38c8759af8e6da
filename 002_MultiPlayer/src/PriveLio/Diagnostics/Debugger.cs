namespace PriveLio.Diagnostics
{
	/// <summary>
	/// Logs through the engine; a failed assert logs an error naming its message and goes on.
	/// </summary>
	public static class Debugger
	{
		public static void Log(object message)
		{
			UnityEngine.Debug.Log(message);
		}

		public static void Assert(bool condition)
		{
			Assert(condition, string.Empty);
		}

		public static void Assert(bool condition, string message)
		{
			if (!condition)
				UnityEngine.Debug.LogError("Assert failed: " + message);
		}
	}
}
