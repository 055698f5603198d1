/// <summary>
/// One row of an achievements category: its text, reward and whether it is done.
/// </summary>
public class AchievementsEntryInfo
{
	public string categoryName;
	public bool completed;
	public string description;
	public int reward;
}
