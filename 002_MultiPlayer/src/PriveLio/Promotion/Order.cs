namespace PriveLio.Promotion
{
	/// <summary>
	/// A promotion placed in a scene, such as the play scene's video ad.
	/// </summary>
	public class Order
	{
	}
}
