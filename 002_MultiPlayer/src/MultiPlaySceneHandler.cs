/// <summary>
/// The two-player scene's view of a player.
/// </summary>
public class MultiPlaySceneHandler
{
	public class MatchUser
	{
		public string name;
		public string countryCode;
	}
}
