using System.Collections.Generic;

/// <summary>
/// The registered theme objects, each kept in step with BMThemeHelper.ThemeName.
/// </summary>
public class BMTheme
{
	public static readonly BMTheme Instance = new BMTheme();

	List<BMThemeBase> themeObjects = new List<BMThemeBase>();

	public void Register(BMThemeBase obj)
	{
		themeObjects.Add(obj);
		obj.ApplyTheme(BMThemeHelper.ThemeName);
	}

	public void Unregister(BMThemeBase obj)
	{
		themeObjects.Remove(obj);
	}

	public void ApplyTheme(string themeName)
	{
		foreach (BMThemeBase obj in themeObjects.ToArray())
		{
			if (obj != null)
				obj.ApplyTheme(themeName);
		}
	}
}
