using System;
using UnityEngine;

namespace PriveLio
{
	public static class Platform
	{
		// Why the game is about to leave for an ad or a web page.
		public static string recoverPoint;

		public static void SetRecoverPoint(string point)
		{
			recoverPoint = point;
			Debug.Log("recover point " + point);
		}

		/// <summary>
		/// Calls back when there is a callback; an exception in it is logged, not passed on.
		/// </summary>
		public static void SafeCallback<T>(Action<T> callback, T value)
		{
			if (callback == null)
				return;
			try
			{
				callback(value);
			}
			catch (Exception e)
			{
				Debug.LogError(e);
			}
		}
	}
}
