using System;

/// <summary>
/// Clears the quests whose action names what the player did, once their cleartarget is met; a
/// cleared quest is saved and announced.
/// </summary>
public static class QuestReporter
{
	public static void Clear()
	{
		Report("Clear", target => DataContainer<Data.Root>.Data.StarCount() >= int.Parse(target));
	}

	public static void Time()
	{
		Report("Time", target => DataContainer<Data.Root>.Data.currentLevel.record.playTime <= float.Parse(target));
	}

	public static void Turn()
	{
		Report("Turn", target => DataContainer<Data.Root>.Data.currentLevel.record.moveCount <= int.Parse(target));
	}

	public static void PackageClear()
	{
		Report("PackageClear", target => DataContainer<Data.Root>.Data.PackageClearCount() >= int.Parse(target));
	}

	// Met once the package that cleartarget names is cleared.
	public static void Crown()
	{
		Report("Crown", target => {
			foreach (Data.Package package in DataContainer<Data.Root>.Data.packages)
			{
				if (package.name == target)
					return package.record.isClear;
			}
			return false;
		});
	}

	public static void PurchaseaAdfree()
	{
		Report("PurchaseaAdfree", target => true);
	}

	public static void PurchaseHint()
	{
		Report("PurchaseHint", target => true);
	}

	static void Report(string action, Func<string, bool> isMet)
	{
		foreach (Data.Quest quest in DataContainer<Data.Root>.Data.quests)
		{
			if (quest.record.isClear || quest.action != action || !isMet(quest.cleartarget))
				continue;
			quest.record.isClear = true;
			quest.SaveContext();
			UnityEngine.PlayerPrefs.Save();
			OverlayQue.Add("QuestNoticeOverlay", new object[] { "Quest", quest.title });
		}
	}
}
