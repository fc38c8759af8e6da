// Stand-in for the Unity engine: Resources.Load reads Resources/NAME.json beside the assembly as a
// TextAsset and gives a blank AudioClip of the name asked for.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			if (typeof(T) == typeof(AudioClip))
			{
				AudioClip clip = new AudioClip();
				clip.name = path;
				return clip as T;
			}
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			if (!File.Exists(file))
				return null;
			TextAsset asset = new TextAsset();
			asset.name = path;
			asset.text = File.ReadAllText(file);
			return asset as T;
		}
	}

	public class TextAsset : Object
	{
		public string text;
	}
}
