/// <summary>
/// A set of on/off flags, each identified by its index.
/// </summary>
public class Flags
{
    private int mi_Flags = 0;

    public void SetFlag(int ai_Flag)
    {
        mi_Flags |= (1 << ai_Flag);
    }

    public void ClearFlag(int ai_Flag)
    {
        mi_Flags &= ~(1 << ai_Flag);
    }

    public bool GetFlag(int ai_Flag)
    {
        return (mi_Flags & (1 << ai_Flag)) != 0;
    }

    public void ClearAllFlags()
    {
        mi_Flags = 0;
    }
}
