/*
 * Lets the user change which fielder is focused by pressing the fielding switch button. Each
 * Execute reads the button for the device given at construction and derives a press-start flag
 * from how long it has been held. On that flag the switch is allowed only while the ball has no
 * owner and is live, fielding mode is on and a fielder is focused. That fielder must also not be
 * mid-catch or within 10 feet of the ball.
 */
using UnityEngine;

namespace Game
{
    /// <summary>
    /// User Fielder Dispatcher Controller.
    /// Handle user inputs to switch object Fielder controlled by the user.
    /// </summary>
    public class UserFielderDispatcherController : FielderDispatcherController
    {
        #region Private members

        const float _distanceToDeactivateControl = 10.0f;
        private string _switchInputStr;
        private bool _switchGetButton;
        private bool _switchGetButtonDown;
        /// <summary>
        /// Time the button has been held, reset to 0 on release; a value of 0 is how the first
        /// frame of a press is recognised.
        /// </summary>
        private float _switchPressTime = 0.0f;

        #endregion


        #region Public methods

        public UserFielderDispatcherController(FielderDispatcher fielderDispatcher, GameFramework.Device device) : base (fielderDispatcher)
        {
            _switchInputStr = InputUtils.GetInputName(InputUtils.eInput.Fielding_Switch, (int)device);
        }

        public override void Execute(float deltaTime)
        {
            base.Execute(deltaTime);

            _switchGetButton = InputManagerAbstractionLayer.Instance.GetButton(_switchInputStr);
            // True only on the frame the press starts: held over three frames of 0.016 it gives
            // true, false, false, because the press time is already above zero on later frames.
            _switchGetButtonDown = _switchGetButton && _switchPressTime == 0.0f;

            _switchPressTime = (_switchGetButton ? _switchPressTime + deltaTime : 0.0f);

            UpdateSwitchActiveFielder();
        }
        #endregion

        #region Private functions
        /// <summary>
        /// Update the the value to know if the actual fielder is switchable by the user
        /// </summary>
        void UpdateSwitchActiveFielder()
        {
            if (_switchGetButtonDown)
            {
                BallGameModel ballGame = BallGameModel.Instance;
                Baseball baseBall = ballGame.Baseball;
                bool canSwitchCondition = baseBall.Owner == null && !ballGame.IsBallDead && ballGame.FieldingMode && ballGame.FielderDispatcher.FocusedFielder != null;

                bool isCatchingBall = false;
                bool isCloseBallCondition = false;

                if (canSwitchCondition)
                {
                    Fielder actualFielder = ballGame.FielderDispatcher.FocusedFielder;

                    // A fielder whose current action is CatchBall with the catch already started
                    // keeps focus.
                    if (      actualFielder.CurrentAction is CatchBall
                                                       && actualFielder.Catch.CatchStarted)
                    {
                        isCatchingBall = true;
                    }

                    float distanceToBall = Vector3.Distance(baseBall.GetPosition(), actualFielder.GetPosition());
                    // The 10-foot limit is converted to meters; a ball 2.5 m away, under about
                    // 3.05 m, blocks the switch.
                    if (distanceToBall <= 10.0f * ConversionUtils.kFootToMeter)
                        isCloseBallCondition = true;
                }

                bool isSwitchable = ( canSwitchCondition && !isCatchingBall && !isCloseBallCondition);

                if (isSwitchable)
                    ballGame.FielderDispatcher.SwitchFocusedFielder();
            }
        }
        #endregion
    }
}
