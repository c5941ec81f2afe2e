/// <summary>
/// Plain data record for one achievement: name, numeric and per-store IDs, rewards, an incremental
/// flag and three delegate fields.
/// </summary>
public class Achievement
{
	public string Name;
	public int ID;
	public int Reward;
	public int ShareReward;
	public AchievementCompleteFunction IsComplete;
	public bool incremental;
	public GetTrackingValueFunction GetTrackingValue;
	public GetTrackingMaxFunction GetTrackingMax;
	public string iOSID;
	public string androidID;
	public string amazonID;
	public int preValue;
}
