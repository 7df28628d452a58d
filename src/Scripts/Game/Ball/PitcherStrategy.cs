using System;
using GameFramework;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Pitcher Strategy.
    /// Decides the pitches of the AI pitcher: the pitch type (from the pitcher's repertoire), whether it aims
    /// inside the strike zone, where the pitcher stands on the rubber, and when the pitch is thrown.
    /// </summary>
    public class PitcherStrategy : IDisposable
    {
        #region Private members
        private AiPitcherController _controller;
        #endregion

        #region Constructors
        public PitcherStrategy(AiPitcherController controller)
        {
            _controller = controller;
            _controller.OnReadyToPitch += OnReadyToPitch;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The pitch chosen for the next throw.
        /// </summary>
        public AiPitchData AiPitchData { get; private set; }

        private BallGameModel Model
        {
            get { return ManagerSingleton<BallGameModel>.Instance; }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Chooses the next pitch and sends the pitcher to his spot on the rubber; he pitches once he is there and has waited.
        /// </summary>
        public void PrePitch()
        {
            Fielder pitcher = _controller.Pitcher;
            PitchingStats pitchingStats = pitcher.PlayerData.PitchingStats;
            AIPitcherConstants constants = Model.AiPitcherConstants;

            eAiPitchType pitchType = ChoosePitchType(pitchingStats);

            float strikeProbability = pitchingStats.StrikeProbability * Model.GetAiDifficultyValue(eDifficultyConstantType.eGlobalAiZoneFactor);
            bool inStrikeZone = constants.AlwaysAimAtStrikeZone || RandomGenerator.NextGlobalFloat() < strikeProbability;

            PitchData pitch = ManagerSingleton<PitchCalculator>.Instance.GetRandomPitch(pitchType.GetSpeedType(), pitcher);
            AiPitchData = new AiPitchData(pitch, pitchType, inStrikeZone, pitcher.RightHanded ? eHandedness.Right : eHandedness.Left);

            _controller.StartMovement(GetPitcherDestination(AiPitchData.PitcherTargetOffset), constants.WaitTimeBeforeMove, constants.WaitTimeBeforePitch);
        }

        public void Reset()
        {
            AiPitchData = null;
        }

        public void Dispose()
        {
            _controller.OnReadyToPitch -= OnReadyToPitch;
            _controller = null;
        }
        #endregion

        #region Private functions
        private SimulationRandom RandomGenerator
        {
            get { return ManagerSingleton<SimulationManager>.Instance.RandomGenerator; }
        }

        /// <summary>
        /// Picks a pitch type at random, each type weighted by how often the pitcher throws it.
        /// </summary>
        private eAiPitchType ChoosePitchType(PitchingStats pitchingStats)
        {
            float totalProbability = 0.0f;
            for (eAiPitchType pitchType = eAiPitchType.FourSeamFastBall; pitchType < eAiPitchType.Count; ++pitchType)
            {
                totalProbability += pitchingStats.GetPitchTypeProbability(pitchType);
            }

            float roll = totalProbability * RandomGenerator.NextGlobalFloat();
            eAiPitchType lastThrownType = eAiPitchType.FourSeamFastBall;
            for (eAiPitchType pitchType = eAiPitchType.FourSeamFastBall; pitchType < eAiPitchType.Count; ++pitchType)
            {
                float probability = pitchingStats.GetPitchTypeProbability(pitchType);
                if (probability > 0.0f)
                {
                    lastThrownType = pitchType;
                    roll -= probability;
                    if (roll <= 0.0f)
                    {
                        return pitchType;
                    }
                }
            }

            return lastThrownType;
        }

        /// <summary>
        /// Position on the rubber matching the offset of the pitch: the rubber ratio the pitcher reads at the pitch
        /// is minus the displacement along his right (facing the catcher) over the maximum move distance.
        /// </summary>
        private Vector3 GetPitcherDestination(float pitcherTargetOffset)
        {
            Vector3 rubberPosition = Model.GetFielderDefaultPosition(eDefensePosition.ke_Pitcher).position;
            Vector3 catcherPosition = Model.GetFielderDefaultPosition(eDefensePosition.ke_Catcher).position;
            Vector3 facing = (catcherPosition - rubberPosition).WithY(0.0f).normalized;
            Vector3 right = Vector3.Cross(Vector3.up, facing);

            return rubberPosition - right * pitcherTargetOffset;
        }

        private void OnReadyToPitch()
        {
            _controller.Pitch();
        }
        #endregion
    }
}
