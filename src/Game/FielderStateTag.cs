using UnityEngine;
using GameFramework;

namespace Game
{
    public class FielderStateTag : FielderState
    {
        private TagInfo _tagInfo;
        private bool _tagDone;

        public FielderStateTag() : base() { }

        /// <summary>
        /// Hashed once; it must match the tag set on the animator's tagging states.
        /// </summary>
        static readonly int _tagAnimationTag = Animator.StringToHash( "Tagging" );

        public override bool In()
        {
            base.In();

            // Requires CurrentAction to be a TagIncomingRunner, otherwise this dereferences null.
            // CheckTag ensures this when entered by transition.
            _tagInfo = ( _fielder.CurrentAction as TagIncomingRunner ).TagInfo;
            _tagDone = false;

            _fielder.SetTagAnimHeight( _tagInfo.Height );

            // stop running motion blend
            _fielder.SetRunningAnimationSpeed( 0.0f );

            // determine which animation the fielder should play
            Character.AnimType tag_anim;

            switch( _tagInfo.Type )
            {
                case eTagType.Standing:
                    tag_anim = Character.AnimType.StandingTag;
                    break;
                case eTagType.Running:
                    tag_anim = Character.AnimType.RunningTag;
                    break;
                default:
                    // Other tag types fall back to None, which is still passed to PlayAnim.
                    tag_anim = Character.AnimType.None;
                    break;
            }

            // I need to calculate the normalized time from where the fielder will
            // interrupt this animation, so the catch action should complete when the animation
            //is done playing - This will depend on whether the fielder is already running or not
            float time_interval = ( ( SimulationManager.Instance.CurrentPlayTime - _tagInfo.StartTime ) / ( _tagInfo.Time - _tagInfo.StartTime ) );
            // time_interval is the elapsed fraction of the tag window, so Time must differ from
            // StartTime. Example: start 2.0, end 3.0 and now 2.5 give 0.5. That fraction is scaled
            // by GetPreTagAnimationTime, so the animation starts partway in when the tag began
            // earlier.
            float normalized_time = time_interval * Fielder.GetPreTagAnimationTime( true, _tagInfo.Type, _tagInfo.Height );

            // Turn at the beginning of the animation.
            _fielder.FaceDirection_XZ( ( _tagInfo.TagPosition - _fielder.GetXZPosition() ).ToVector3XZ() );

            // blend in : It is important to do it now because the state transitions
            // don't get applied until the last thing at the frame.. and Out() gets executed
            // for the running so we will have a little T-pose for 1 frame because time will be reset to 0
            _fielder.PlayAnim( tag_anim, false, 0.1f, normalized_time );

            return true;
        }

        public override bool Execute()
        {
            bool done = base.Execute();

            float current_time = SimulationManager.Instance.CurrentPlayTime;

            if( !_tagDone )
            {
                // Drawn every frame until the tag resolves.
                DebugTools.DrawCircle( _fielder.GetXZPosition().ToVector3XZ().WithY( 1.0f ), TagCalculator.GetTagRadius( _fielder, _tagInfo.Target ), 30, Color.red );

                // run towards the tag vector ( calculated in the AI )
                if( _tagInfo.Type == eTagType.Running )
                {
                    _fielder.MoveToward( _tagInfo.TagPosition.ToVector3XZ(), _fielder.GetFieldingSpeed( false ) * GetSM().DeltaTime );
                }

                // The out attempt fires once at _tagInfo.Time; _tagDone stops it from repeating.
                if( current_time >= _tagInfo.Time )
                {
                    _tagInfo.Target.OnOutAttempt( eBaseType.ke_None, eOutType.TagOut );
                    _fielder.ResetTag();

                    _tagDone = true;
                }
            }
            // confirm the tagging anim is done
            else if( _fielder.Mecanim.GetCurrentAnimatorStateInfo( 0 ).tagHash != _tagAnimationTag )
            {
                _fielder.SetIdle();
            }
            else if( GetSM().ExecuteTransitions( ( int )( FielderStateMachine.eTransitions.Run | FielderStateMachine.eTransitions.ThrowBall ) ) )
            {
                return true;
            }

            return done;
        }
    }
}
