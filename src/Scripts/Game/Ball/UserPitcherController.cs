/*
 * Turns the user's input into pitcher actions. Each Execute samples the pitch and pick-off buttons
 * for the defending user's device, keeping a hold time per button to catch the first frame of a
 * press, then handles pick-offs and then a pitch. A pitch needs a play clock of at least 0.01, a
 * pitcher holding the ball in its Idle action, and animator layer 0 in a state tagged
 * ReadyToPitch. The stick's up or down quadrant at that moment picks a slow, fast or medium random
 * pitch. Sideways stick input slides the pitcher while it owns the ball and no pitch has been made
 * since Reset.
 */
using UnityEngine;
using GameFramework;

namespace Game
{
    /// <summary>
    /// User pitcher controller.
    /// Control the motion and behavior of the user pitcher. 
    /// </summary>
    public class UserPitcherController : PitcherController
    {
        #region Private members

        enum ePitcherInput { Pitch, PickOff };
        string _pitchInputStr;
        bool _pitchGetButton;
        bool _pitchGetButtonDown;
        float _pitchPressTime = 0.0f;

        string _pickoffInputStr;
        bool _pickoffGetButton;
        bool _pickoffGetButtonDown;
        float _pickoffPressTime = 0.0f;

        /// <summary>
        /// Defending user's device index, read once in the constructor and used for every input
        /// query.
        /// </summary>
        int _deviceNumber = 0;

        /// <summary>
        /// Compared with the current animator state's tag hash, computed once for all instances.
        /// </summary>
        static readonly int _readyToPitchTagHash = Mecanim.StringToHash("ReadyToPitch");

        PitcherStates PitcherState { get; set; }

        #endregion

        #region Public methods

        public UserPitcherController(Fielder pitcher) : base(pitcher)
        {
            _deviceNumber = (int) ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserDefense().Device;

            _pitchInputStr = InputUtils.GetInputName(InputUtils.eInput.Pitching_Pitch, _deviceNumber);
            _pickoffInputStr = InputUtils.GetInputName(InputUtils.eInput.Pitching_PickOff, _deviceNumber);
        }
        #endregion

        #region Implementation of the interface Controller

        public override void Execute(float deltaTime)
        {
            base.Execute(deltaTime);
            
            _pitchGetButton = InputManagerAbstractionLayer.Instance.GetButton(_pitchInputStr);
            // True only on the first frame the button is held, since the hold time is reset to 0
            // whenever it is released; the pick-off button uses the same scheme.
            _pitchGetButtonDown = _pitchGetButton && (_pitchPressTime == 0.0f);
            _pitchPressTime = _pitchGetButton ? _pitchPressTime + deltaTime : 0.0f;
            
            _pickoffGetButton = InputManagerAbstractionLayer.Instance.GetButton(_pickoffInputStr);
            _pickoffGetButtonDown = _pickoffGetButton && (_pickoffPressTime == 0.0f);
            _pickoffPressTime = (_pickoffGetButton ? _pickoffPressTime + deltaTime : 0.0f);

            // Pick-offs are handled before the pitch check in the same frame.
            UpdatePickOff();

            if (ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime >= 0.01f && Pitcher.HasBall && Pitcher.CurrentAction is Idle)
            {
                if (_pitchGetButtonDown && Pitcher.Mecanim.GetCurrentAnimatorStateInfo(0).tagHash == _readyToPitchTagHash)
                {
                    Pitcher.Pitch(CreatePitchData());
                }
            }
        }

        public override void Reset()
        {
            base.Reset();
            
            PitcherState = PitcherStates.Idle;           
        }
        #endregion

        #region Private functions
        /// <summary>
        /// Create the pitch data of the pitcher.
        /// </summary>
        /// <returns>Pitch data associate the pitcher.</returns>
        protected override PitchData CreatePitchData()
        {
            InputUtils.eInputQuadrant inputQuand = InputUtils.GetInputQuadrant(_deviceNumber, true, false, false);
            PitchSpeedType pitchSpeedType = PitchSpeedType.None; 
            // Down picks fast, up picks slow, and any other quadrant picks medium.
            if(inputQuand == InputUtils.eInputQuadrant.Down)
            {
                pitchSpeedType = PitchSpeedType.Fast;
            }
            else if(inputQuand == InputUtils.eInputQuadrant.Up)
            {
                pitchSpeedType = PitchSpeedType.Slow;
            }
            else
            {
                pitchSpeedType = PitchSpeedType.Medium;
            }
            // Marking Pitching stops CalculatePitcherDisplacement from moving the pitcher until
            // Reset sets Idle again.
            PitcherState = PitcherStates.Pitching;
            return ManagerSingleton<PitchCalculator>.Instance.GetRandomPitch(pitchSpeedType, Pitcher);
        }

        void UpdatePickOff()
        {
            // Pick-offs are only handled outside fielding mode.
            if (!ManagerSingleton<BallGameModel>.Instance.FieldingMode)
            {
                eThrowLocation throwLocation = InputUtils.GetTargetBaseFromQuandrant(_deviceNumber, false, true);
                // Rewritten every frame, so PickOff is true only on the press frame and only when
                // a runner is on the selected base.
                Pitcher.PickOff = _pickoffGetButtonDown && RunnerOnSelectedBase(throwLocation);
                // No throw is made while there is no current action or while it is named Pitch or
                // ThrowBall.
                if (Pitcher.PickOff && Pitcher.CurrentAction != null && Pitcher.CurrentAction.Name != "Pitch" && Pitcher.CurrentAction.Name != "ThrowBall")
                    Pitcher.ThrowAtLocation(throwLocation, eThrowType.PickOff, false);
            }
        }
        #endregion

        #region PitcherStrategy overrides
        /// <summary>
        /// Calculate the final direction of a displacement of the pitcher on the playfield.
        /// </summary>
        /// <param name="deltaTime">Delta time of measure. </param>
        /// <returns>A vector represented the displacement of the pitcher on the playfield.</returns>
        public override Vector2 CalculatePitcherDisplacement(float deltaTime)
        {
            if (Baseball.Owner == Pitcher && PitcherState == PitcherStates.Idle)
            {
                Vector2 leftRightInput = InputUtils.GetInputDirection(_deviceNumber, true, false, false, false, true);
                // Moves along the negated right vector of the pitcher on the ground plane: full
                // right input 1, speed 2 and deltaTime 0.5 give a step of length 1 toward the
                // pitcher's own left.
                return -Pitcher.transform.right.ToVector2XZ() * leftRightInput.x  * Pitcher.PitcherMovementSpeed * deltaTime;
            }
            return Vector2.zero;
        }
        #endregion
        
        public bool RunnerOnSelectedBase(eThrowLocation throwLocation)
        {
            if (throwLocation != eThrowLocation.ke_None)
            {
                var runners = ManagerSingleton<BallGameModel>.Instance.RunnerCollection.ActiveRunners;
                bool r1Exists = runners.Exists(r => r.IsAtLocation(eBaseType.ke_FirstBase));
                bool r2Exists = runners.Exists(r => r.IsAtLocation(eBaseType.ke_SecondBase));
                bool r3Exists = runners.Exists(r => r.IsAtLocation(eBaseType.ke_ThirdBase));

                // Home plate is a valid target when any base is occupied, each other base needs a
                // runner at that base, and ke_None always gives false.
                if (    (throwLocation == eThrowLocation.ke_FirstBase && r1Exists)
                    || (throwLocation == eThrowLocation.ke_SecondBase && r2Exists)
                    || (throwLocation == eThrowLocation.ke_ThirdBase && r3Exists)
                    || (throwLocation == eThrowLocation.ke_HomePlate && (r1Exists || r2Exists || r3Exists)))
                    return true;
            }
            return false;
        }
    }
}
