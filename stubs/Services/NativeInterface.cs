// Stand-in for the device's native interface: quitting the application.
namespace PriveLio
{
	public static class NativeInterface
	{
		public static void ApplicationQuit()
		{
			UnityEngine.Application.Quit();
		}
	}
}
