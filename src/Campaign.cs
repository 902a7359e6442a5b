/// <summary>
/// One value, Campaign1, which is therefore also the default (0).
/// </summary>
public enum Campaign
{
	Campaign1
};
