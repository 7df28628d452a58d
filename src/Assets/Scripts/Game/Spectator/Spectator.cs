/*
 * Serializable set of stop-motion animations for one spectator type (standing cheer, sitting cheer
 * and sitting), plus the gender the crowd uses to pick its material.
 */
using UnityEngine;
using GameFramework;

namespace Game
{
    [System.Serializable]
    public class Spectator
    {
        [SerializeField]
        StopMotionAnimation _cheer;

        [SerializeField]
        StopMotionAnimation _cheerSit;

        [SerializeField]
        StopMotionAnimation _sit;

        [SerializeField]
        Gender _gender;

        public StopMotionAnimation Cheer { get { return _cheer; } }
        public StopMotionAnimation CheerSit { get { return _cheerSit; } }
        public StopMotionAnimation Sit { get { return _sit; } }
        public Gender Gender { get { return _gender; } }
    }
}
