// Stand-in for Facebook sign-in: answers on the next frame with a local user id, or with null
// when a test has set refuse.
using System;
using UnityEngine;

public static class FacebookSignIn
{
	public static bool refuse;
	public static string userId = "local-user";
	static Action<string> pending;

	public static void LogIn(Action<string> callback)
	{
		pending = callback;
		PlayerLoop.onFrame += Answer;
	}

	static void Answer()
	{
		PlayerLoop.onFrame -= Answer;
		Action<string> callback = pending;
		pending = null;
		if (callback != null)
			callback(refuse ? null : userId);
	}

	public static void LogOut()
	{
	}
}
