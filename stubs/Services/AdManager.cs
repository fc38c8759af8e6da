// Stand-in for the rewarded video ad service: a video is available and plays to the end; a test
// can make it unavailable or fail.
namespace PriveLio
{
	public class AdManager
	{
		public bool available = true;
		public bool fail;

		public bool IsPossibleToShowVideo()
		{
			return available;
		}

		public void ShowVideo(string zone, System.Action<bool> callback)
		{
			System.Console.WriteLine("video " + zone + (fail ? " failed" : " watched"));
			callback(!fail);
		}
	}
}
