namespace Game
{
    //! Classification of situation based on the aggregated result from the AI root behavior tree.
    public enum MoodEvent
    {
        //! No mood.
        None,
        /// <summary>
        /// Values start at 1 because None takes 0 as the default.
        /// </summary>
        NormalFielding,
        OverTheFence,
        ScoreARun,
        StolenBase,
        JumpingOrDivingCatch,
        BaseHit,
        Out
    }
}
