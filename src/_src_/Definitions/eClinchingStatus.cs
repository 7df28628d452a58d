namespace Game
{
    public enum eClinchingStatus
    {
        /// <summary>
        /// None is 3 here, not -1 or 0; a zeroed value means Division.
        /// </summary>
        Division=0,  // first is W, not a wildcard
        WildCard,
        DivisionOrWildCard,
        None,
        Eliminated
    }
}
