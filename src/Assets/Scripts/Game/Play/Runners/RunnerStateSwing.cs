/*
 * Runs the swing or bunt. In builds a BattingSimulation for the chosen type and subscribes
 * PreRender to the simulation manager's pre-render event. Each PreRender call steps the simulation
 * until a hit, then starts the run to the next base after a short delay unless the ball is foul.
 * Out and OnDestroy both unsubscribe. Execute is inherited from RunnerStateBatting, so the box
 * clamping still applies during the swing.
 */
using Game.debug;
using GameFramework;
using UnityEngine;

namespace Game
{
    public class RunnerStateSwing : RunnerStateBatting
    {
        [SerializeField]
        private float _runAfterSwingHitDelay = 1f;
        /// <summary>
        /// Delay from the hit until the runner starts running: 1 s after a swing, 0.5 s after a
        /// bunt.
        /// </summary>
        private float _runAfterBuntHitDelay = 0.5f;

        private BattingSimulation _batSimulation;
        private float _hitTime;
        private bool _ballHit;
        private float _runDelay;

        protected override void Awake()
        {
            base.Awake();
        }

        public override bool In()
        {
            // Debug.Break pauses the Unity editor when the PauseOnSwing constant is set.
            if (ManagerSingleton<BallGameModel>.Instance.BatConstants.PauseOnSwing)
            {
                Debug.Break();
            }
            _ballHit = false;
            Runner.EnableBat(true);
            User offenseUser = ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserOffense();
            // Batting difficulty comes from the offense user's CPU difficulty, plus a flag for
            // whether that user's device is AI.
            BattingDifficulty offenseDifficultyLevel = offenseUser.Options.CpuDifficulty.ToBattingDifficulty(offenseUser.Device == Device.Ai);
            if (Runner.IsBunting)
            {
                DebugInfo.Instance.BattingInfo.BatHitInfo = new BuntHitInfo();
                _batSimulation = new BattingSimulation(Baseball, Runner, BatConstants.SwingType.Bunt, false, offenseDifficultyLevel);
                Runner.PlayAnim(Character.AnimType.Bunting, false, 0f, 0f);
            }
            else
            {
                DebugInfo.Instance.BattingInfo.BatHitInfo = new SwingHitInfo();
                // The real bat is used only when the constants allow it and the runner supports
                // it.
                _batSimulation = new BattingSimulation(Baseball, Runner, BatConstants.SwingType.Swing, ManagerSingleton<BallGameModel>.Instance.BatConstants.UseRealBat && Runner.RealBatSupported, offenseDifficultyLevel);
                Runner.PlayAnim(Character.AnimType.Swinging, false, 0f, 0f);
            }
            _batSimulation.InitializeSwing();
            Runner.StatusFlags.SetFlag(RunnerStatus.eStatus.Swing);
            // This subscription must be matched by the removal in Out or OnDestroy, or PreRender
            // keeps running after the state ends.
            ManagerSingleton<SimulationManager>.Instance.OnPreRender += PreRender;
            return true;
        }

        public void PreRender(float deltaTime)
        {
            if (GetSM().ExecuteTransitions())
            {
                return;
            }
            float time = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;
            // After a hit, RunToNextBase is called on every pre-render once the delay has passed
            // and the ball is not foul, until a transition leaves this state.
            if (_ballHit)
            {
                if (!ManagerSingleton<BallGameModel>.Instance.IsBallFoul
                    && (time - _hitTime) > _runDelay)
                {
                    Runner.RunToNextBase();
                }
            }
            else if (Runner.BattingState == BattingState.Idle)
            {
                // If the batting state is back at Idle without a hit, the runner returns to
                // RunnerStateBatting.
                GetSM().ChangeState(typeof(RunnerStateBatting));
            }
            else
            {
                if (Runner.IsBunting)
                {
                    // Bunt aim is the cosine between the displacement direction and the strike
                    // zone's right axis, from -1 to 1. With no displacement it is 0, since a zero
                    // vector normalizes to zero.
                    var direction = Runner.BatterController.Displacement.normalized;
                    float align = Vector3.Dot(direction, ManagerSingleton<BallGameModel>.Instance.StrikeZoneCollider.transform.right);
                    _batSimulation.SetBuntAiming(align);
                }
                else
                {
                    _batSimulation.UpdateSwingTime(GetSM().DeltaTime);
                }
                _ballHit = _batSimulation.UpdateSimulation(DebugInfo.Instance.BattingInfo.BatHitInfo);
                if (_ballHit)
                {
                    _hitTime = time;
                    if (Runner.IsBunting)
                    {
                        Runner.SetBuntHitAnimTrigger();
                        _runDelay = _runAfterBuntHitDelay;
                    }
                    else
                    {
                        _runDelay = _runAfterSwingHitDelay;
                    }
                    if (ManagerSingleton<BallGameModel>.Instance.BatConstants.PauseOnBallHit)
                    {
                        Debug.Break();
                    }
                }
            }
        }

        public override void Out()
        {
            ManagerSingleton<SimulationManager>.Instance.OnPreRender -= PreRender;
            Runner.EnableBat(false);
            Runner.StatusFlags.ClearFlag(RunnerStatus.eStatus.Swing);
        }

        protected virtual void OnDestroy()
        {
            if (ManagerSingleton<SimulationManager>.IsValid())
            {
                ManagerSingleton<SimulationManager>.Instance.OnPreRender -= PreRender;
            }
        }
    }
}
