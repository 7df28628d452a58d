using UnityEngine;
using System;


namespace Game
{
    /// <summary>
    /// Specialized event list for fielder state machines.
    /// </summary>
    public class FielderEventList : Sellaria_EventList<FielderEventList.eEvents>
    {
        /// <summary>
        /// Enum to define fielder events. This list will need to contain all fielder events that may be sent to the fielder state machine.
        /// </summary>
        public enum eEvents
        {
            CoverLocation,
            ThrowBall,
            /// <summary>
            /// FielderStateMachine.CheckPitch reads this event to move the fielder into
            /// FielderStatePitch.
            /// </summary>
            Pitch
        };
    }
}
