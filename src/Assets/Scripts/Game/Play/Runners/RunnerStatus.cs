namespace Game
{
    /// <summary>
    /// Names of the runner status flags (Runner.StatusFlags) as the runner states use them;
    /// each one is the index of the matching Runner.eStatusFlags member.
    /// </summary>
    public static class RunnerStatus
    {
        public static class eStatus
        {
            public const int Idle = (int)Runner.eStatusFlags.Idle;
            public const int Swing = (int)Runner.eStatusFlags.Swinging;
            public const int Sliding = (int)Runner.eStatusFlags.Sliding;
            public const int LeadOff = (int)Runner.eStatusFlags.LeadingOff;
            public const int ChangingDirection = (int)Runner.eStatusFlags.ChangingDirection;
        }
    }
}
