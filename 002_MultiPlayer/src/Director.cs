using UnityEngine;

/// <summary>
/// The first scene's object: loads the data, applies the sound, battery and theme settings, and
/// opens the intro.
/// </summary>
public class Director : SingletonMonoBehaviour<Director>
{
	public string bgmName = "bg_title";
	public int rotateUnlockCount = 20;
	public int dailyUnlockCount = 10;
	public int dailyNormalUnlockCount = 10;
	public int dailyHardUnlockCount = 30;
	public GameObject themeAnimationItem;

	// The review popup is offered at most once a session.
	public static bool isShowReviewPopup;

	void Start()
	{
		Data.Options options = DataContainer<Data.Root>.Data.options;
		BMSoundHelper.EnableBGM = options.record.bgm;
		BMThemeHelper.ThemeName = PlayerPrefs.GetString("THEME_NAME", "classic");
		SFXSetting();
		BGMSetting();
		ConserveBatterySetting();
		Scene.ChangeTo("IntroScene");
	}

	// Offering data sync needs the network.
	public static bool IsValidDataSyncPopup()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}

	// So does asking for a review.
	public static bool IsValidReviewPopup()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}

	// Plays bgmName in the current theme while the bgm option is on.
	public void BGMSetting()
	{
		if (DataContainer<Data.Root>.Data.options.record.bgm)
			BMSoundHelper.Play(bgmName + "_" + BMThemeHelper.ThemeName, true);
	}

	public void SFXSetting()
	{
		BMSoundHelper.EnableSFX = DataContainer<Data.Root>.Data.options.record.sfx;
	}

	// Saving the battery lowers the frame rate and stops the theme animation.
	public void ConserveBatterySetting()
	{
		bool conserve = DataContainer<Data.Root>.Data.options.record.conserveBattery;
		Application.targetFrameRate = conserve ? 30 : 60;
		ActiveThemeAnimationItem(!conserve);
	}

	public void ActiveThemeAnimationItem(bool isActive)
	{
		themeAnimationItem.SetActive(isActive && !DataContainer<Data.Root>.Data.options.record.conserveBattery);
	}
}
