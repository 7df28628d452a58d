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
            foreach (GameObject gameObject in _prefabs)
            {
                ManagerSingleton<PrefabCollection>.Instance.Add(gameObject);
            }
        }

        void OnDestroy()
        {
            if (ManagerSingleton<PrefabCollection>.IsValid())
            {
                foreach (GameObject gameObject in _prefabs)
                {
                    ManagerSingleton<PrefabCollection>.Instance.Remove(gameObject);
                }
            }
        }
    }
}
