using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The shared reset: no scene objects, no prefs (in memory or on file), no cached data, and the
// printed lines captured.
public static class Fresh
{
	public static StringWriter Start()
	{
		PlayerLoop.Reset();
		Holoville.HOTween.HOTween.running.Clear();
		Scene.current = null;
		Scene.popups.Clear();
		Scene.queue.Clear();
		Scene.isLocked = false;
		BMSoundHelper.EnableBGM = true;
		BMSoundHelper.EnableSFX = true;
		BMThemeHelper.ThemeName = "classic";
		SyncServer.saved.Clear();
		FacebookSignIn.refuse = false;
		PriveLio.LocalNotification.scheduled.Clear();
		PriveLio.Context.AdManager = new PriveLio.AdManager();
		Director.isShowReviewPopup = false;
		AppStore.Clear();
		IntroSceneHandler.isDaily = false;
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
		Reload();
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		return output;
	}

	// Drops what is held in memory, so prefs and data are read afresh from the file.
	public static void Reload()
	{
		PlayerPrefs.prefs = null;
		DataContainer<Data.Root>.data = null;
	}
}
