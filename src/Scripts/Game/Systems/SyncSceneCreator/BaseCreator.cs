/*
 * Describes one batch of objects to create: its type, how many, whether it is local, and a list
 * that receives the created objects. IsCreated is the only property that may change after
 * construction.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Game
{
    public class CreationInfo
    {
        public CreationInfo(Type type, int quantity, bool isMine)
        {
            Type = type;
            Quantity = quantity;
            IsMine = isMine;
            IsCreated = false;
            CreatedObjects = new List<MonoBehaviour>(Quantity);
        }

        public Type Type { get; private set; }
        public List<MonoBehaviour> CreatedObjects { get; private set; }
        public int Quantity { get; private set; }
        public bool IsNetworkObject { get; private set; }
        public bool IsMine { get; private set; }
        public bool IsCreated { get; set; }

        /// <summary>
        /// Casts every stored object to T. If any object is not a T the cast throws
        /// InvalidCastException, so the caller's T must match what was stored.
        /// </summary>
        public List<T> GetCreatedObjects<T>() where T : MonoBehaviour
        {
            List<T> result = new List<T>(Quantity);
            foreach (MonoBehaviour o in CreatedObjects)
            {
                result.Add((T)o);
            }
            return result;
        }
    }
}
