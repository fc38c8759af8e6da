public enum SYNC_MESSAGE
{
	SYNC_MESSAGE_NONE,
	SYNC_MESSAGE_SUCCESS,
	SYNC_MESSAGE_FAIL,
	// The server holds nothing for this user yet.
	SYNC_MESSAGE_EMPTY,
}
