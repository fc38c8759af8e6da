/// <summary>
/// This build's settings: content with a higher updateNumber is not in this build.
/// </summary>
public class PlannerBuild
{
	public static readonly PlannerBuild Instance = new PlannerBuild();

	public int updateNumber = 0;
}
