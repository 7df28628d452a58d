/*
 * Owns up to three runner controllers for one runner and routes each game event to the active one.
 * A network observer gets only the network controller. Otherwise the AI controller is created and
 * starts active, with a user controller added when the runner is user controllable. Control passes
 * to the user controller when the runner stands at a base on a fair ball, and Reset hands it back
 * to the AI or network controller. The constructor subscribes to the runner's OnStandingAtBase,
 * and Dispose removes that handler and disposes the sub-controllers.
 */
using UnityEngine;

namespace Game
{
    public class RunnerController : Controller
    {
        #region Private Members

        private UserRunnerController _userController;
        private AiRunnerController _aiController;
        private NetworkRunnerController _networkController;
        private BaseRunnerController _activeController;
        private Runner _runner;

        #endregion
		
        #region Constructors
        public RunnerController(Runner runner, bool userControllable)
        {
            _runner = runner;
            _runner.OnStandingAtBase += OnStandingAtBase;

            if (IsNetworkObserver)
            {
                CreateNetworkController(runner);
                _activeController = _networkController;
            }
            else
            {
                if (userControllable)
                    CreateUserController(runner);

                CreateAiController(runner);
                _activeController = _aiController;
            }
        }
        #endregion

        #region Properties

        public bool IsUserControllable { get { return _userController != null; } }
        /// <summary>
        /// False only while the user controller is active; ShouldRun and ShouldSteal then return
        /// false.
        /// </summary>
        public bool IsDispatchable { get { return _userController != _activeController; } }
        bool IsNetworkObserver { get { return BallGameModel.Instance.IsNetworkObserver; } }

        #endregion

        #region Public methods

        public override void Dispose()
        {
            if (_userController != null) { _userController.Dispose(); _userController = null; }
            if (_aiController != null) { _aiController.Dispose(); _aiController = null; }
            if (_networkController != null) { _networkController.Dispose(); _networkController = null; }
            _runner.OnStandingAtBase -= OnStandingAtBase;
            _runner = null;
        }

        #endregion

        #region Private functions

        void CreateUserController(Runner runner)
        {
            _userController = new UserRunnerController(runner);
        }

        void CreateAiController(Runner runner)
        {
            _aiController = new AiRunnerController(runner);
        }

        void CreateNetworkController(Runner Runner)
        {
            _networkController = new NetworkRunnerController(Runner);
        }

        #endregion

        #region Implementation of the interface Controller

        public override void Reset()
        {
            base.Reset();
            // Restores the network controller in observer mode, otherwise the AI controller,
            // undoing any earlier OverrideAi.
            _activeController = IsNetworkObserver ? _networkController : _aiController as BaseRunnerController;
        }

        public void Execute(float deltaTime)
        {
            bool mustExecute = true;

            if (IsUserControllable)
            {
                // The user controller updates every frame even while the AI is active; the active
                // controller is skipped when it is the user controller, so nothing updates twice
                // in one frame.
                _userController.Update(deltaTime);
                if (_activeController == _userController)
                    mustExecute = false;
            }
            
            if (mustExecute)
                _activeController.Update(deltaTime);
        }
        #endregion
		
        #region Public functions
        /// <summary>
        /// Hands control to the user controller; IsDispatchable stays false until Reset.
        /// </summary>
        public void OverrideAi()
        {
            _activeController = _userController;
        }

        void OnStandingAtBase(Runner runner, Base theBase)
        {
            if (!BallGameModel.Instance.IsBallFoul)
            {
                // On a fair ball, a user-controllable runner switches to user control on reaching
                // a base, and the event then goes to whichever controller is now active.
                if (IsUserControllable && _activeController == _aiController)
                    OverrideAi();

                _activeController.OnStandingAtBase(theBase);
            }
        }

        public bool ShouldRun(float runnerLeadOnBall, bool testAggressiveness) { return IsDispatchable && _activeController.ShouldRun(runnerLeadOnBall, testAggressiveness); }

        /// <summary>
        /// Steals are only considered for runners with no user controller at all.
        /// </summary>
        public bool ShouldSteal(float runnerLeadOnBall) { return IsDispatchable && !IsUserControllable && _activeController.ShouldSteal(runnerLeadOnBall); }

        public void OnFlyBallCaught() { _activeController.OnFlyBallCaught(); }

        public void OnBallHit(eHitType hitType) { _activeController.OnBallHit(hitType); }

        public void OnCatchFailed() { _activeController.OnCatchFailed(); }

        public void OnPickOff() { _activeController.OnPickOff(); }

        #endregion
    }
}
