namespace PriveLio.Extension
{
	// Imported by VideoAdsPopupHandler; the GameObject extensions it would bring are in PriveLio.
}
