/*
 * Serializable pitching numbers for display: earned run average, strikeouts and saves, read-only
 * over private serialized fields and identified by the inherited Id.
 */
using UnityEngine;
using Newtonsoft.Json;
using System;

namespace Game
{
    [Serializable]
    public class DisplayedPitchingStats : BaseStats
    {
        [SerializeField] private float _earnedRunAverage;
        [SerializeField] private int _strikeouts;
        [SerializeField] private int _saves;

        public float EarnedRunAverage { get { return _earnedRunAverage; } }
        public int Strikeouts { get { return _strikeouts; } }
        public int Saves { get { return _saves; } }
    }
}
