namespace Game
{
    /// <summary>
    /// Specialized event list for runner state machines.
    /// </summary>
    public class RunnerEventList : Sellaria_EventList<RunnerEventList.eEvents>
    {
        /// <summary>
        /// The events a runner sends to its state machine.
        /// </summary>
        public enum eEvents
        {
            Run,
            Idle
        }
    }
}
