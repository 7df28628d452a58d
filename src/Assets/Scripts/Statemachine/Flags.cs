using System;

/// <summary>
/// A set of on/off flags, each identified by its index (an int or an enum value).
/// </summary>
public class Flags
{
    private int mi_Flags = 0;

    public void SetFlag(int ai_Flag)
    {
        mi_Flags |= (1 << ai_Flag);
    }

    public void SetFlag(Enum ae_Flag)
    {
        SetFlag(Convert.ToInt32(ae_Flag));
    }

    public void ClearFlag(int ai_Flag)
    {
        mi_Flags &= ~(1 << ai_Flag);
    }

    public void ClearFlag(Enum ae_Flag)
    {
        ClearFlag(Convert.ToInt32(ae_Flag));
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
