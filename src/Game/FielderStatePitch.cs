/*
 * Plays the pitching animation and releases the ball on a fixed schedule. In faces the fielder
 * toward the fielding position of Bases[3], announces that the pitch has started and works out the
 * release and end times from the motion type. Execute releases the ball once at the release time;
 * after the end time it makes FielderReady the idle animation and changes to the idle state. A Run
 * transition can cut the pitch short, and Out charges stamina.
 */
using UnityEngine;

namespace Game
{
    public class FielderStatePitch : FielderState
    {
        /// <summary>
        /// Both tables are indexed by the motion type's integer value, so only 0 and 1 are in
        /// range.
        /// </summary>
        public static readonly float[] kPrePitchAnimationTimes = new float[ 2 ] { 1.76f, 0.900f }; // in seconds, time from the start of the animation to release on orange pitchers
        public static readonly float[] kPostPitchAnimationTimes = new float[ 2 ] { 1.0f, 1.267f }; // in seconds, time from release on length of animation

        private float _pitchReleaseTime;
        private float _pitchEndTime;
        private bool _ballPitched;
		
        public FielderStatePitch()
            : base()
        { }

        public override bool In()
        {
            base.In();

            Vector3 position = BallGameModel.Instance.Bases[3].FieldingPosition;

            _fielder.FaceDirection_XZ(position - _fielder.GetPosition());

            _fielder.PlayAnim(Character.AnimType.Pitching, true, 0.0f, 0.0f);

            _fielder.PitchStarted = true;
            BallGameModel.Instance.DispatchPitchStarted();

            float current_time = SimulationManager.Instance.CurrentPlayTime;

            Fielder.ePitchingMotionType motion_type = Fielder.GetMotionType();
            // For example, motion type 0 at play time 10.0 gives release at 11.76 and end at
            // 12.76.
            _pitchReleaseTime = current_time + kPrePitchAnimationTimes[ ( int )motion_type ];
            _pitchEndTime = _pitchReleaseTime + kPostPitchAnimationTimes[ ( int )motion_type ];

            _ballPitched = false;

            return true;
        }

        public override bool Execute()
        {
            bool stay_in_state = base.Execute();

            // exit ASAP if we need to transition out
            if (GetSM().ExecuteTransitions((int)FielderStateMachine.eTransitions.Run))
            {
                return true;
            }

            float current_time = SimulationManager.Instance.CurrentPlayTime;

            // The flag makes the release happen once; being an else-if, the end check can't fire
            // on the release frame, so a late first frame releases first and changes state on the
            // next.
            if (current_time >= _pitchReleaseTime && _ballPitched == false)
            {
                // The cast needs the current action to be a Pitch, and throws if it is anything
                // else.
                Baseball.Pitch(((Pitch) _fielder.CurrentAction).RubberRatio);

                _ballPitched = true;
            }
            else if (current_time >= _pitchEndTime)
            {
                _fielder.IdleAnimation = Character.AnimType.FielderReady;

                GetSM().ChangeState(typeof(FielderStateIdle));
            }

            return stay_in_state;
        }

        public override void Out()
        {
            _fielder.DecreaseStamina();

            base.Out();
        }
    }
}
