namespace PriveLio
{
	/// <summary>
	/// The services the game reaches from anywhere.
	/// </summary>
	public static class Context
	{
		public static RemoteNotification RemoteNotification = new RemoteNotification();
		public static BMPlatform BMPlatform = new BMPlatform();
		public static AdManager AdManager = new AdManager();
		public static UncleBill UncleBill = new UncleBill();
	}
}
