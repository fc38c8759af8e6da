namespace DataBuilder
{
	/// <summary>
	/// Store prices, as the shop catalog gives them.
	/// </summary>
	public static class ServerPrice
	{
		public static string GetItemPrice(string id)
		{
			return PriveLio.Context.UncleBill.GetShopItemByID(id).price;
		}
	}
}
