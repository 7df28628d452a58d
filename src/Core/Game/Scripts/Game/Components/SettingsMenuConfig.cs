/// <summary>
/// The settings menu: the ids of its option items.
/// </summary>
public static class SettingsMenuConfig
{
	public enum eOptionItemId
	{
	}
}
