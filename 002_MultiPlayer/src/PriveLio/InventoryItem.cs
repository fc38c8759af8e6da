namespace PriveLio
{
	/// <summary>
	/// One kind of item in the wallet (hint, adfree, ...) and how many are held.
	/// </summary>
	public class InventoryItem
	{
		public string name;
		public int count;
	}
}
