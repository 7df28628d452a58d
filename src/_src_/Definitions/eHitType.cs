namespace Game
{
    /// <summary>
    /// Class: eHitType
    ///
    /// Description: The different types of hit calculations predicted from an at bat.
    /// </summary>
    public enum eHitType
    {
        /// <summary>
        /// None is -1 so SlowGroundBall is 0; Bunt is 5 and Count is 6.
        /// </summary>
        None = -1,
        SlowGroundBall = 0,
        FastGroundBall,
        LineDrive,
        FlyBall,
        PopUp,
        Bunt,

        Count,
    }
}
