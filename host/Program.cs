// The host: does the engine's part. It creates the Director, then reads lines until the input ends
// or the game quits: "wait SECONDS", "play PACKAGE LEVEL [daily]" (LEVEL from 1), or "OBJECT MESSAGE [ARGS]" (a tap's
// message to the active object of that name, else a static member of the class of that name;
// Wallet, PlayerPrefs and SyncServer hold what only a purchase may give, and are refused).
using System;
using System.Reflection;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		new GameObject("Director").AddComponent<Director>();
		PlayerLoop.Run(0.1f);
		string line;
		while (!Application.isQuitting && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
				continue;
			try
			{
				Do(words);
			}
			catch (Exception e)
			{
				Console.WriteLine("host: " + (e is TargetInvocationException ? e.InnerException : e).Message);
			}
			PlayerLoop.Run(0.1f);
		}
	}

	static void Do(string[] words)
	{
		if (words[0] == "wait")
		{
			PlayerLoop.Run(float.Parse(words[1]));
			return;
		}
		if (words[0] == "play")
		{
			// Stands in for the level list and the daily picker, which are outside this code.
			Data.Root root = DataContainer<Data.Root>.Data;
			root.currentPackage = Array.Find(root.packages, p => p.name == words[1]);
			root.currentLevel = root.currentPackage.levels[int.Parse(words[2]) - 1];
			Scene.ChangeTo("PlayScene", words.Length > 3 && words[3] == "daily");
			return;
		}
		string[] args = new string[Math.Max(0, words.Length - 2)];
		for (int i = 0; i < args.Length; ++i)
			args[i] = words[i + 2];
		GameObject target = GameObject.Find(words[0]);
		if (target != null)
		{
			if (Scene.isLocked)
			{
				Console.WriteLine("host: locked");
				return;
			}
			foreach (Component c in target.components.ToArray())
			{
				MethodInfo m = c.GetType().GetMethod(words[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (m != null)
				{
					m.Invoke(c, Convert(m.GetParameters(), args));
					return;
				}
			}
			throw new MissingMethodException(words[0], words[1]);
		}
		if (words[0] == "Wallet" || words[0] == "PlayerPrefs" || words[0] == "SyncServer")
		{
			Console.WriteLine("host: " + words[0] + " is refused: it holds what only a purchase may give");
			return;
		}
		Type type = Array.Find(typeof(Scene).Assembly.GetTypes(), t => t.Name == words[0]);
		if (type == null)
			throw new ArgumentException("no active object or class " + words[0]);
		FieldInfo field = type.GetField(words[1], BindingFlags.Static | BindingFlags.Public);
		if (field != null)
			field.SetValue(null, Value(field.FieldType, args[0]));
		else
		{
			MethodInfo m = Array.Find(type.GetMethods(BindingFlags.Static | BindingFlags.Public), x => x.Name == words[1]);
			if (m == null)
				throw new MissingMethodException(words[0], words[1]);
			m.Invoke(null, Convert(m.GetParameters(), args));
		}
	}

	static object[] Convert(ParameterInfo[] ps, string[] args)
	{
		object[] values = new object[ps.Length];
		for (int i = 0; i < ps.Length; ++i)
			values[i] = i < args.Length ? Value(ps[i].ParameterType, args[i]) : ps[i].DefaultValue;
		return values;
	}

	static object Value(Type type, string text)
	{
		if (typeof(Component).IsAssignableFrom(type))
			return GameObject.Find(text).GetComponent(type);
		if (type.IsEnum)
			return Enum.Parse(type, text);
		if (type == typeof(object))
		{
			bool flag;
			int number;
			if (bool.TryParse(text, out flag))
				return flag;
			if (int.TryParse(text, out number))
				return number;
			int dot = text.LastIndexOf('.');
			Type named = dot < 0 ? null : Array.Find(typeof(Scene).Assembly.GetTypes(), t => t.IsEnum && t.FullName.Replace('+', '.') == text.Substring(0, dot));
			if (named != null)
				return Enum.Parse(named, text.Substring(dot + 1));
			return text;
		}
		return System.Convert.ChangeType(text, type);
	}
}
