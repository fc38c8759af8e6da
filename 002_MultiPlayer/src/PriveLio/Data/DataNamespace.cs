namespace PriveLio.Data
{
	// The match layer imports this namespace; the game's data classes are in the global Data
	// namespace (001_Data), so it holds nothing more.
}
