namespace PriveLio
{
	/// <summary>
	/// This build's store settings.
	/// </summary>
	public class BMPlatform
	{
		public string appID = "com.example.puzzle";
	}
}
