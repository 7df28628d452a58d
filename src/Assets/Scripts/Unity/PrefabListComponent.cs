/*
 * Registers a serialized list of prefabs with the PrefabCollection singleton in Start and
 * unregisters them in OnDestroy, so the collection holds them only while this component lives.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// Helper component that adds a list of prefabs to the PrefabCollection
    /// </summary>
    public class PrefabListComponent : MonoBehaviour
    {
        [SerializeField]
        private List<GameObject> _prefabs;

        void Start()
        {
            // Null entries in the list are ignored by Add, and later by Remove.
            foreach (GameObject prefab in _prefabs)
            {
                ManagerSingleton<PrefabCollection>.Instance.Add(prefab);
            }
        }

        void OnDestroy()
        {
            if (ManagerSingleton<PrefabCollection>.IsValid())
            {
                foreach (GameObject prefab in _prefabs)
                {
                    ManagerSingleton<PrefabCollection>.Instance.Remove(prefab);
                }
            }
        }
    }
}
