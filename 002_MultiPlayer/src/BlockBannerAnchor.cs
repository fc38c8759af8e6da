using PriveLio;

/// <summary>
/// The height of the bottom buttons: above the banner ad, lower once adfree is owned.
/// </summary>
public static class BlockBannerAnchor
{
	public static float GetBannerPositionY()
	{
		return Wallet.GetItemCount("adfree") > 0 ? -9.5f : -8f;
	}
}
