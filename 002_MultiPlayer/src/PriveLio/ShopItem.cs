using System.Collections.Generic;

namespace PriveLio
{
	/// <summary>
	/// A product of the shop catalog: its price text and the wallet items it gives.
	/// </summary>
	public class ShopItem
	{
		public string id;
		public string price;
		public Dictionary<string, int> items;
	}
}
