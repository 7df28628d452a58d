/*
 * Holds the pitcher in the set position before a pitch. In sets stamina, stretch and arm-slot
 * blends, plays the set animation, faces the catcher and records the pitcher's default spot. Each
 * Execute first tries the Run, Pitch and PickOff transitions, then moves the pitcher by the
 * controller's displacement, kept within a circle around that spot for all controllers except the
 * AI one.
 */
using UnityEngine;
using GameFramework;

namespace Game
{
    public class FielderStatePitcherSet : FielderState
    {
        private Vector2 _defaultPosition;

        public FielderStatePitcherSet()
            : base()
        { }

        public override bool In()
        {
            base.In();

            _fielder.SetRunningAnimationSpeed(0.0f);

            Fielder.ePitchingMotionType motion_type = Fielder.GetMotionType();

            _fielder.SetStaminaAnimBlend();
            _fielder.SetPitchFromStretch(motion_type == Fielder.ePitchingMotionType.Stretch);
            _fielder.SetPitchMotion(_fielder.PlayerData.PitchingStats.IsSideArmPitcher);
            _fielder.PlayAnim(Character.AnimType.PitcherSet, true, 0.0f, 0.0f);

            _fielder.FaceDirection_XZ(BallGameModel.Instance.GetFielder(eDefensePosition.ke_Catcher).GetPosition() - _fielder.GetPosition());

            // Kept in XZ, so the range check ignores height.
            _defaultPosition = BallGameModel.Instance.GetFielderDefaultPosition(eDefensePosition.ke_Pitcher).position.ToVector2XZ();

            return true;
        }

        public override bool Execute()
        {
            bool stay_in_state = base.Execute();

            // exit ASAP if we need to transition out
            if (GetSM().ExecuteTransitions((int)(FielderStateMachine.eTransitions.Run | FielderStateMachine.eTransitions.Pitch |
                                                     FielderStateMachine.eTransitions.PickOff)))
            {
                return true;
            }

            Move();

            return stay_in_state;
        }

        private void Move()
        {
            // calculate delta position from player
            Vector2 delta_pos = _fielder.PitcherController.CalculatePitcherDisplacement(GetSM().DeltaTime);

            Vector2 new_position = _fielder.GetXZPosition() + delta_pos;

            Vector2 move_range = new_position - _defaultPosition;
            // Past the limit the point is pulled back onto the circle around the default spot:
            // with a limit of 1, default (0, 0) and a new point (3, 4), the distance is 5 and the
            // result is (0.6, 0.8). An AiPitcherController is never clamped.
            if(move_range.sqrMagnitude > ( _fielder.PitcherMoveMaxDistance * _fielder.PitcherMoveMaxDistance) && _fielder.PitcherController.GetType() != typeof(AiPitcherController))
            {
                new_position = ( move_range.normalized * _fielder.PitcherMoveMaxDistance ) + _defaultPosition;
            }

            // The controller is given the final, possibly clamped position before the fielder is
            // moved there.
            _fielder.PitcherController.PitcherPosition = new_position;

            Vector3 new_position3 = new_position.ToVector3XZ();

            _fielder.SetPosition_XZ( new_position3 );
        }


    }
}
