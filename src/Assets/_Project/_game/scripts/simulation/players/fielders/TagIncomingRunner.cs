using GameFramework;
using UnityEngine;

/// <summary>
/// Class for a fielder to tag the incoming runner
/// </summary>
namespace Game
{
    public class TagIncomingRunner : FielderAction
    {
        public TagIncomingRunner(Fielder fielder, TagInfo tagInfo) : base(fielder)
        {
            _tagInfo = tagInfo;
            // If the tag start time has already passed, the tag begins at once with no run.
            // Otherwise the fielder first runs toward the tag position.
            Started = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime >= tagInfo.StartTime;
            if (!Started)
            {
                _task = new RunTask(fielder, tagInfo.FielderPosition);
            }
        }

        /// <summary>
        /// Gets the tag info
        /// </summary>
        public TagInfo TagInfo
        {
            get { return _tagInfo; }
        }

        /// <summary>
        /// Gets the time where the fielder can be interrupt
        /// </summary>
        public override float InterruptableTime
        {
            get
            {
                if (Started)
                {
                    // Once the tag has started, the action can only be interrupted from the tag
                    // time on.
                    return _tagInfo.Time;
                }

                return base.InterruptableTime;
            }
        }

        /// <summary>
        /// Execute the action for the fielder if they are controller by the game
        /// </summary>
        /// <param name="deltaTime"></param>
        public override void ExecuteAI(float deltaTime)
        {
            // The start time is checked every tick even while running. The tag begins at StartTime
            // whether or not the fielder has arrived.
            if (!Started)
            {
                if (_task != null)
                {
                    var status = _task.Execute(deltaTime);
                    if (status == Task.Status.Succeeded)
                    {
                        _task = null;
                    }
                }

                //Tag Start Time reached, let him run too
                TriggerTag();
            }
        }

        /// <summary>
        /// Execute the action for the fielder if they are controller by the user
        /// </summary>
        /// <param name="deltaTime"></param>
        public override void ExecuteUser(float deltaTime)
        {
            base.ExecuteUser(deltaTime);

            // A user-controlled fielder gets no run task, so only the start time flips Started.
            if (!Started)
            {
                TriggerTag();
            }
        }

        /// <summary>
        /// Trigger the tag animation
        /// </summary>
        private void TriggerTag()
        {
            if (ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime >= _tagInfo.StartTime)
            {
                Started = true;
            }
        }

        private TagInfo _tagInfo;
        private RunTask _task;
    }
}
