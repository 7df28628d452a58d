/*
 * Holds baserunning tuning values as a Unity asset, plus two small serializable records that map a
 * batting count, or a base together with the number of outs, to a steal factor. Most members are
 * plain getters. The two steal-factor methods read the live count and outs from the BallGameModel
 * singleton and scan the configured arrays for a match, returning 0 when nothing matches.
 */
using System;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Pairs one BattingCount with a steal multiplier.
    /// </summary>
    [Serializable]
    public class BattingCountStealFactor
    {
        public BattingCount Count;
        public float Factor;
    }

    /// <summary>
    /// Factors is indexed by the current number of outs, e.g. Factors[1] applies with one out.
    /// </summary>
    [Serializable]
    public class BaseOutsStealFactor
    {
        public eBaseType Base;
        public float[] Factors;
    }

    [Serializable]
    public class RunningConstants : ScriptableObject
    {
        [SerializeField]
        private float _touchBaseDistance;

        [SerializeField]
        private float _minRunningSpeed;
        [SerializeField]
        private float _maxRunningSpeed;

        [SerializeField]
        private float _maxFactorAtMaxSpeed;
        [SerializeField]
        private float _maxRangeWeight;
        [SerializeField]
        private float _minFactorAtMaxSpeed;

        [SerializeField]
        private float _closePlaySafeLimit = .1f; //1 - .9 (90% chance) of being safe
        [SerializeField]
        private float _closePlayOutLimit = .1f; //< .1 means 90% chance of being out

        [SerializeField]
        private float _aggressiveness = 0.1f; //0.1 is base, 1 is crazy aggressive
        [SerializeField]
        private float _globalStealFrequencyFactor = 1.0f; //less means less stealing frequency, more means more steals

        /// <summary>
        /// Twelve slots by default, matching the 4 ball values times 3 strike values, from 0-0 to
        /// 3-2.
        /// </summary>
        [SerializeField]
        private BattingCountStealFactor[] _battingCountStealFactor = new BattingCountStealFactor[12];
        [SerializeField]
        private BaseOutsStealFactor[] _baseOutsStealFactor = new BaseOutsStealFactor[2];

        [SerializeField]
        private float _ballDistanceToSlide = 9.0f;

        [SerializeField]
        private float _globalBaserunningSpeedFactor = 1.0f;

        [SerializeField]
        private float _walkSpeed = 6f; // about 13.5 miles per hour

        public float ClosePlaySafeLimit
        {
            get { return _closePlaySafeLimit; }
        }

        public float ClosePlayOutLimit
        {
            get { return _closePlayOutLimit; }
        }

        public float Aggressiveness
        {
            get { return _aggressiveness; }
        }

        public float GlobalStealFrequencyFactor
        {
            get { return _globalStealFrequencyFactor; }
        }

        public BattingCountStealFactor[] BattingCountStealFactor
        {
            get { return _battingCountStealFactor; }
        }

        public BaseOutsStealFactor[] BaseOutsStealFactor
        {
            get { return _baseOutsStealFactor; }
        }



        /// <summary>
        /// Returned squared so callers can compare it against squared distances; the default of 9
        /// gives 81.
        /// </summary>
        public float SqrBallDistanceToSlide
        {
            get { return _ballDistanceToSlide * _ballDistanceToSlide; }
        }

        public float GlobalBaserunningSpeedFactor
        {
            get { return _globalBaserunningSpeedFactor; }
        }

        public float WalkSpeed
        {
            get { return _walkSpeed; }
        }

        public float TouchBaseDistance
        {
            get { return _touchBaseDistance; }
        }
        public float MinRunningSpeed
        {
            get { return _minRunningSpeed; }
        }

        public float MaxRunningSpeed
        {
            get { return _maxRunningSpeed; }
        }

        public float MaxFactorAtMaxSpeed
        {
            get { return _maxFactorAtMaxSpeed; }
        }
        
        public float MaxRangeWeight
        {
            get { return _maxRangeWeight; }
        }

        public float MinFactorAtMaxSpeed
        {
            get { return _minFactorAtMaxSpeed; }
        }

        public float GetBattingCountStealFactor()
        {
            // Encodes the count as balls * 3 + strikes and casts the result to BattingCount, e.g.
            // 2 balls and 1 strike gives 7; the BattingCount values must follow this encoding for
            // entries to match.
            var count = (BattingCount)(int)(ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.Balls * 3 + ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.Strikes);
            // Returns the factor of the first entry whose Count matches; if none matches, the
            // result is 0.
            for (int i = 0; i < _battingCountStealFactor.Length; i++)
            {
                if (_battingCountStealFactor[i].Count == count)
                {
                    return _battingCountStealFactor[i].Factor;
                }
            }

            return 0f;
        }

        public float GetBaseOutsStealFactor(eBaseType baseToSteal)
        {
            for (int i = 0; i < _baseOutsStealFactor.Length; i++)
            {
                if (_baseOutsStealFactor[i].Base == baseToSteal)
                {
                    // An out count at or past the array length skips that entry rather than
                    // indexing out of range; e.g. with three factors, two outs reads Factors[2].
                    if (ManagerSingleton<BallGameModel>.Instance.Outs < _baseOutsStealFactor[i].Factors.Length)
                    {
                        return _baseOutsStealFactor[i].Factors[ManagerSingleton<BallGameModel>.Instance.Outs];
                    }
                }
            }

            return 0f;
        }
    }
}
