using GameFramework;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Controller for the user controlled batter.
    /// </summary>
    public class UserBatterController : BatterController
    {
        /// <summary>
        /// Players hit animation tag
        /// </summary>
        private static readonly int _readyToHitTagHash = Mecanim.StringToHash("Idling");

        /// <summary>
        /// The camera.
        /// </summary>
        private Camera _camera;

        /// <summary>
        /// The device.
        /// </summary>
        private Device _device;

        /// <summary>
        /// The string for swing input.
        /// </summary>
        private string _swingInputStr;

        /// <summary>
        /// Whether the swing key is kept pressed.
        /// </summary>
        private bool _swingGetButton = false;

        /// <summary>
        /// Whether the swing key was just pressed.
        /// </summary>
        private bool _swingGetButtonDown = false;

        /// <summary>
        /// How long the swing key has been kept pressed
        /// </summary>
        private float _swingPressTime = 0.0f;

        /// <summary>
        /// The string of the bunt input.
        /// </summary>
        private string _buntInputStr;

        /// <summary>
        /// Whether the bunt key is kept pressed.
        /// </summary>
        private bool _buntGetButton = false;

        /// <summary>
        /// Whether the bunt key was just pressed.
        /// </summary>
        private bool _buntGetButtonDown = false;

        /// <summary>
        /// How long the batter key has been kept pressed
        /// </summary>
        private float _buntPressTime = 0.0f;

        /// <summary>
        /// Initializes a new instance of the UserBatterController class.
        /// </summary>
        /// <param name="camera">The camera.</param>
        /// <param name="runner">The batter the controller controls.</param>
        public UserBatterController(Camera camera, Runner runner) : base(runner)
        {
            // The device is read from the offensive user at construction. Both input names are
            // resolved once, here.
            _camera = camera;
            _device = ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserOffense().Device;
            _swingInputStr = InputUtils.GetInputName(InputUtils.eInput.Batting_Swing, (int)_device);
            _buntInputStr = InputUtils.GetInputName(InputUtils.eInput.Batting_Bunt, (int)_device);
            // User batting supports the real bat; the AI batter sets this to false.
            runner.RealBatSupported = true;
        }

        /// <summary>
        /// Determines the next course of action of the Player.
        /// </summary>
        /// <param name="deltaTime">he amount of time that has passed since the last frame.</param>
        public override void Execute(float deltaTime)
        {
            base.Execute(deltaTime);

            // Edge detection: "down" is true only on the first held frame, while press time is
            // still 0 from the last release. It must be computed before press time is advanced.
            this._swingGetButton = InputManagerAbstractionLayer.Instance.GetButton(this._swingInputStr);
            this._swingGetButtonDown = this._swingGetButton && 0.0f == this._swingPressTime;
            // Holding with dt = 0.016 gives press times 0.016, 0.032, and so on. Releasing resets
            // to 0, which arms the next down.
            this._swingPressTime = (this._swingGetButton) ? _swingPressTime + deltaTime : 0.0f;

            this._buntGetButton = InputManagerAbstractionLayer.Instance.GetButton(this._buntInputStr);
            this._buntGetButtonDown = this._buntGetButton && 0.0f == this._buntPressTime;
            this._buntPressTime = (this._buntGetButton) ? _buntPressTime + deltaTime : 0.0f;

            if (ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.MobileControlType == eMobileControlType.Natural)
            {
                this.BattingInput = InputUtils.GetInputDirection((int)_device);
            }
            else
            {
                this.BattingInput = InputUtils.GetInputDirection((int)_device);
            }
            // Input is camera-relative and is mapped to world space before projecting onto the box
            // axes.
            Vector3 worldInputDirection = InputUtils.InputDirectionToWorldDirection(this.BattingInput, this._camera);

            BatterBoxes batterBoxes = ManagerSingleton<BallGameModel>.Instance.BatterBoxes;
            // Forward and right components of the input get separate speeds and are scaled by
            // frame time, so movement is frame-rate independent.
            this.Displacement = Vector3.Project(worldInputDirection, batterBoxes.Forward) * this.Batter.BatterVerticalMovementSpeed * deltaTime + Vector3.Project(worldInputDirection, batterBoxes.Right) * this.Batter.BatterLateralMovementSpeed * deltaTime;

            if (this.Batter.BattingState == BattingState.Idle)
            {
                // Swing or bunt is only accepted while layer 0 of the animator is in a state
                // tagged "Idling".
                if (Batter.Mecanim.GetCurrentAnimatorStateInfo(0).tagHash == _readyToHitTagHash)
                {
                    this.Batter.HoldBack = false;
                    if (this._swingGetButtonDown)
                    {
                        this.SetState(BattingState.Swinging);
                    }
                    else if (this._buntGetButtonDown)
                    {
                        this.SetState(BattingState.Bunting);
                    }
                    // Returning here skips the abort and transition checks while the batter is
                    // ready and idle.
                    return;
                }
            }
            // Aborts when input stops being active while still abortable. Examples are releasing
            // swing within 0.1 s of its start, or pressing bunt again while the ball is still
            // ahead.
            bool isAbortingSwing = !this.IsStateActive() && this.IsAbortable();
            if (this.IsReadyForTransition() || isAbortingSwing)
            {
                // HoldBack is set only for an aborted swing, never for a bunt or a normally
                // finished swing.
                this.Batter.HoldBack = isAbortingSwing && this.Batter.BattingState == BattingState.Swinging;
                this.SetState(BattingState.Idle);
            }
        }

        /// <summary>
        /// Determines whether batter is in active state.
        /// </summary>
        private bool IsStateActive()
        {
            switch (this.Batter.BattingState)
            {
                case BattingState.Bunting:
                    // A bunt stays active until the bunt button is newly pressed again, whereas a
                    // swing stays active only while held.
                    return !this._buntGetButtonDown;
                case BattingState.Swinging:
                    return this._swingGetButton;
            }

            // Other states always count as active, so they are never aborted here.
            return true;
        }
    }
}
