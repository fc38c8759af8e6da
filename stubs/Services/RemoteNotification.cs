// Stand-in for the push notification service: keeps the on/off flag.
namespace PriveLio
{
	public class RemoteNotification
	{
		public bool isOn = true;

		public void SetRemote(bool on)
		{
			isOn = on;
			System.Console.WriteLine("push " + (on ? "on" : "off"));
		}
	}
}
