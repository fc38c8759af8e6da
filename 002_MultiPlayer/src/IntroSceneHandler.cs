/// <summary>
/// What the intro screen (outside this code) reads when it opens.
/// </summary>
public static class IntroSceneHandler
{
	// Opens the daily puzzle picker.
	public static bool isDaily;
}
