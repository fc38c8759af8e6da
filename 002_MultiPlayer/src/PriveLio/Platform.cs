using System;
using UnityEngine;

namespace PriveLio
{
	public static class Platform
	{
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
