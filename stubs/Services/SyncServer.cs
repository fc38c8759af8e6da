// Stand-in for the sync server: keeps each user's saved data per kind in memory, and fails while
// the device is offline.
using System.Collections.Generic;
using UnityEngine;

public static class SyncServer
{
	internal static Dictionary<string, string> saved = new Dictionary<string, string>();

	// False when the server cannot be reached; data is null when nothing is saved yet.
	public static bool Load(string userId, string kind, out string data)
	{
		data = null;
		if (Application.internetReachability == NetworkReachability.NotReachable)
			return false;
		saved.TryGetValue(userId + "/" + kind, out data);
		return true;
	}

	public static bool Save(string userId, string kind, string data)
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
			return false;
		saved[userId + "/" + kind] = data;
		return true;
	}
}
