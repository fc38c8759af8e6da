/// <summary>
/// Every scene and popup handler: DoDataExchange runs after the handler is entered.
/// </summary>
public interface IHandlerBase
{
	void DoDataExchange();
}
