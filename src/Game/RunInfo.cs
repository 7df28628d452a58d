namespace Game
{
    /// <summary>
    /// A run as the official scorer records it: who scored it, who batted it in and which pitcher it is charged to.
    /// </summary>
    public class RunInfo
    {
        /// <summary>
        /// All four values are set here only; the private setters keep a recorded run from being
        /// changed afterwards. battedInBy is null when no RBI is credited.
        /// </summary>
        public RunInfo(LineupCard.BatterEntry scorer, LineupCard.BatterEntry battedInBy, LineupCard.PitcherEntry pitcher, bool earned)
        {
            Scorer = scorer;
            BattedInBy = battedInBy;
            Pitcher = pitcher;
            Earned = earned;
        }

        /// <summary>
        /// The lineup entry of the runner who scored.
        /// </summary>
        public LineupCard.BatterEntry Scorer { get; private set; }

        /// <summary>
        /// The batter credited with the run batted in, null when no RBI is credited.
        /// </summary>
        public LineupCard.BatterEntry BattedInBy { get; private set; }

        /// <summary>
        /// The pitcher responsible for the runner, charged with the run.
        /// </summary>
        public LineupCard.PitcherEntry Pitcher { get; private set; }

        /// <summary>
        /// Whether the run is earned (it didn't score on a play with an error).
        /// </summary>
        public bool Earned { get; private set; }
    }
}
