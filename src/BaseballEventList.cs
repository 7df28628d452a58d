/*
 * Declares the event identifiers the baseball state machine checks: pitched, hit and thrown.
 */
using UnityEngine;
using GameFramework;
using JsonFx.Json;

namespace Game
{
    public class BaseballEventList : Sellaria_EventList<BaseballEventList.eEvents>
    {
        public enum eEvents
        {
            ke_Pitched,
            ke_Hit,
            ke_Thrown,
        }
    }
}
