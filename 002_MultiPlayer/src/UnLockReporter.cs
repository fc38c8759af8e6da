using PriveLio;

/// <summary>
/// Whether a locked package's condition is met: none, a star count (unLockTarget) against
/// starCount, another package (unLockTarget) cleared, or its iap item owned. A package counts as
/// cleared once its last level is, before its own isClear is recorded.
/// </summary>
public static class UnLockReporter
{
	public static int starCount;

	public static bool IsSatisfy(Data.Package package)
	{
		switch (package.unLockCondition)
		{
		case "star":
			return starCount >= int.Parse(package.unLockTarget);
		case "package":
			foreach (Data.Package other in DataContainer<Data.Root>.Data.packages)
			{
				if (other.name == package.unLockTarget)
					return other.record.isClear || other.levels[other.levels.Length - 1].record.isClear;
			}
			return false;
		case "iap":
			return Wallet.GetItemCount(package.iap) > 0;
		default:
			return true;
		}
	}
}
