namespace PriveLio
{
	/// <summary>
	/// One kind of item in the wallet (hint, adfree, ...), handed to itemChangedCallback.
	/// </summary>
	public class InventoryItem
	{
	}
}
