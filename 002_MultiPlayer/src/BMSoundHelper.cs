using UnityEngine;

/// <summary>
/// Plays sound effects and music (loop) through two audio sources, each while its flag is on.
/// </summary>
public static class BMSoundHelper
{
	static AudioSource bgm;
	static AudioSource sfx;
	static bool enableBGM = true;

	public static bool EnableSFX = true;

	public static bool EnableBGM
	{
		get { return enableBGM; }
		set
		{
			enableBGM = value;
			if (!value && bgm != null)
				bgm.Stop();
		}
	}

	public static void Play(string name, bool loop = false, float volume = 1f)
	{
		if (bgm == null)
		{
			GameObject go = new GameObject("BMSoundHelper");
			bgm = go.AddComponent<AudioSource>();
			sfx = go.AddComponent<AudioSource>();
		}
		if (!loop)
		{
			if (EnableSFX)
				sfx.PlayOneShot(Resources.Load<AudioClip>(name), volume);
			return;
		}
		if (!enableBGM || (bgm.isPlaying && bgm.clip.name == name))
			return;
		bgm.Stop();
		bgm.clip = Resources.Load<AudioClip>(name);
		bgm.loop = true;
		bgm.volume = volume;
		bgm.Play();
	}
}
