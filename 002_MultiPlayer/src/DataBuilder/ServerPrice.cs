namespace DataBuilder
{
	/// <summary>
	/// Store prices as the store reports them.
	/// </summary>
	public static class ServerPrice
	{
	}
}
