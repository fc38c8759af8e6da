/// <summary>
/// The current theme's name; every change is applied to the registered theme objects.
/// </summary>
public static class BMThemeHelper
{
	static string themeName = "classic";

	public static string ThemeName
	{
		get { return themeName; }
		set
		{
			themeName = value;
			BMTheme.Instance.ApplyTheme(value);
		}
	}
}
