/*
 * Serializable object categories; None is -1, so Cam starts at zero and Other is 6.
 */
using System;

namespace Game
{	
    [Serializable]
    public enum ObjectType
    {
        None = -1,
        Cam,
        Ball,
        Player,
        Background,
        FX_Firework,
        Cutscene_Event,
        Other,
    }
}
