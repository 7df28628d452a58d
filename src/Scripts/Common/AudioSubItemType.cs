/// <summary>
/// Marks a sub-item as either a clip (0) or an item (1).
/// </summary>
public enum AudioSubItemType
{
    Clip = 0,
    Item = 1,
}
