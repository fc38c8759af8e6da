using UnityEngine;

/// <summary>
/// A theme button, named after its theme; its mark shows whether it is the current theme.
/// </summary>
public class CTheme : MonoBehaviour
{
	public GameObject selectedMark;

	public string ThemeName
	{
		get { return name; }
	}

	public void SetTheme(bool isSelected)
	{
		selectedMark.SetActive(isSelected);
	}
}
