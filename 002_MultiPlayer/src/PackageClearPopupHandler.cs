/// <summary>
/// What the package clear popup (outside this code) was closed with: "Ok" returns to the packages.
/// </summary>
public static class PackageClearPopupHandler
{
	public static string closeMessage;
}
