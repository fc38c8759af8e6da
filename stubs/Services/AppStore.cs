// Stand-in for the app store: every purchase answers unpaid and nothing is owned to restore,
// unless a test's own call (Pay, Own) says otherwise.
using System;
using System.Collections.Generic;

public static class AppStore
{
	static HashSet<string> paying = new HashSet<string>();
	static List<string> owned = new List<string>();

	internal static void Pay(string productId)
	{
		paying.Add(productId);
	}

	internal static void Own(string productId)
	{
		owned.Add(productId);
	}

	internal static void Clear()
	{
		paying.Clear();
		owned.Clear();
	}

	public static void Purchase(string productId, Action<bool> callback)
	{
		bool paid = paying.Remove(productId);
		Console.WriteLine("store: " + productId + (paid ? " paid" : " not paid"));
		callback(paid);
	}

	public static void Restore(Action<bool, string[]> callback)
	{
		Console.WriteLine("store: restore " + string.Join(", ", owned));
		callback(true, owned.ToArray());
	}
}
