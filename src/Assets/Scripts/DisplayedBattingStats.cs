/*
 * Serializable batting numbers for display: home runs, average and stolen bases, read-only over
 * private serialized fields and identified by the inherited Id.
 */
using UnityEngine;
using Newtonsoft.Json;
using System;

namespace Game
{
    [Serializable]
    public class DisplayedBattingStats : BaseStats
    {
        [SerializeField] private int _homeruns;
        [SerializeField] private float _average;
        [SerializeField] private int _stolenBases;

        public int Homeruns { get { return _homeruns; } }
        public float Average { get { return _average; } }
        public int StolenBases { get { return _stolenBases; } }
    }
}
