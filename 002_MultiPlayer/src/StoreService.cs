using System;
using System.Collections.Generic;
using PriveLio;

/// <summary>
/// Purchases through the app store; what a paid product gives goes into the wallet.
/// </summary>
public static class StoreService
{
	public static void ProcessBuyItem(ShopItem item, Action<bool> callback)
	{
		AppStore.Purchase(item.id, (bool paid) => {
			if (paid)
			{
				foreach (KeyValuePair<string, int> content in item.items)
					Wallet.Gain(content.Key, content.Value);
				Wallet.Save();
			}
			callback(paid);
		});
	}

	// Puts what the store says is owned back into the wallet.
	public static void ProcessRestoreAllPurchases(Action<bool> callback)
	{
		AppStore.Restore((bool success, string[] owned) => {
			foreach (string id in owned)
			{
				foreach (KeyValuePair<string, int> content in Context.UncleBill.GetShopItemByID(id).items)
				{
					if (Wallet.GetItemCount(content.Key) < content.Value)
						Wallet.Gain(content.Key, content.Value - Wallet.GetItemCount(content.Key));
				}
			}
			Wallet.Save();
			callback(success);
		});
	}
}
