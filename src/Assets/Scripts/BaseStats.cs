/*
 * Abstract serializable base that gives every stats type a read-only Id held in a serialized
 * private field.
 */
using UnityEngine;
using Newtonsoft.Json;
using System;

namespace Game
{
    [Serializable]
    public abstract class BaseStats
    {
        public int Id { get { return _id; } }

        protected BaseStats() {}

        [SerializeField] private int _id;
    }
}
