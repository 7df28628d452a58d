/*
 * Wraps a player's data with a per-game stamina value. Pitchers start with a random stamina drawn
 * around their stats, and each pitch lowers it by a cost that depends on the pitch speed type,
 * never dropping below zero.
 */
using UnityEngine;

namespace Game
{
    public class GamePlayerData
    {
        private const float kDefaultStamina = 25.0f;

        private PlayerData _playerData;
        private float _stamina;

        public GamePlayerData(PlayerData playerData)
        {
            _playerData = playerData;

            // Only pitchers get an initial draw; everyone else keeps stamina at 0.
            if(_playerData.NaturalPosition.IsPitcher())
            {
                InitialiseStamina();
            }
        }

        public PlayerData PlayerData
        {
            get
            {
                return _playerData;
            }

            set
            {
                _playerData = value;
            }
        }

        public float Stamina
        {
            get
            {
                return _stamina;
            }

            set
            {
                // Floors at zero; no upper bound is applied here.
                _stamina = Mathf.Max(value, 0.0f);
            }
        }

        /// <summary>
        /// Falls back to 25 when the player data or its pitching stats are missing.
        /// </summary>
        public float MaxStamina
        {
            get
            {
                float stamina = kDefaultStamina;

                if (this.PlayerData != null && this.PlayerData.PitchingStats != null)
                {
                    stamina = this.PlayerData.PitchingStats.Stamina;
                }

                return stamina;
            }
        }

        public void LowerStamina(PitchSpeedType type)
        {
            LowerStamina(PitchCalculator.Instance.PitchConstants.GetStaminaCost(type));
        }

        void LowerStamina(float qty)
        {
            // Goes through the property so the result is floored at zero.
            Stamina = Stamina - qty;
        }

        void InitialiseStamina()
        {
			float staminaAverage = PlayerData.PitchingStats.Stamina;
			float staminaStandardDeviation = PitchCalculator.Instance.PitchConstants.StaminaStandardDeviation;
			float randomValue = MathUtils.BoxMuller(SimulationManager.Instance.RandomGenerator.NextGlobalFloat(), SimulationManager.Instance.RandomGenerator.NextGlobalFloat(), staminaAverage, staminaStandardDeviation);
            // The Box-Muller sample is normally distributed around the pitcher's stamina and is
            // clamped to three standard deviations: with mean 50 and deviation 5, a draw of 70
            // becomes 65 and one of 30 becomes 35.
            Stamina = Mathf.Clamp(randomValue, staminaAverage - 3 * staminaStandardDeviation, staminaAverage + 3 * staminaStandardDeviation);
        }
    }
}
