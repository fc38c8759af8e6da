/// <summary>
/// What the clear popup (outside this code) was closed with: "Next" or "Replay".
/// </summary>
public static class ClearPopupHandler
{
	public static string closeMessage;
}
