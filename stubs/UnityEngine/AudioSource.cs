// Stand-in for the Unity engine: AudioSource and AudioClip. Sound is printed: "sound NAME" for a
// clip played once, "music NAME" for a looped one, "music stopped" when it stops.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
			Console.WriteLine((loop ? "music " : "sound ") + clip.name);
		}

		public void PlayOneShot(AudioClip oneShot, float volumeScale)
		{
			Console.WriteLine("sound " + oneShot.name);
		}

		public void Stop()
		{
			if (isPlaying && loop)
				Console.WriteLine("music stopped");
			isPlaying = false;
		}
	}
}
