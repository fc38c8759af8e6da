using UnityEngine;

/// <summary>
/// An object that belongs to one theme: it shows only while that theme is the current one.
/// </summary>
public class BMThemeBase : MonoBehaviour
{
	public string themeName = "classic";

	public virtual void ApplyTheme(string currentTheme)
	{
		gameObject.SetActive(themeName == currentTheme);
	}
}
