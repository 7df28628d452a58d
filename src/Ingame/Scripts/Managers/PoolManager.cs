/*
 * Pools instantiated prefabs so they can be reused instead of recreated. PrefabData preloads a
 * list of prefabs into GameObjectPool when it awakes. GameObjectPool and ComponentPool<T> keep the
 * same bookkeeping, one for GameObjects and one for a component type: per-prefab lists of active
 * and inactive instances, plus an instance-to-prefab map for active ones. Spawn first reactivates
 * inactive instances, newest first, and instantiates only the shortfall; PreLoad only tops the
 * inactive list up; Unspawn moves an active instance back to the inactive list and deactivates it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Prefab data container and parser
/// </summary>
public class PrefabData : ManagerSingleton<PrefabData>
{
    /// <summary>
    /// Container for all prefab
    /// </summary>
	[SerializeField] private GameObject[] mto_PrefabList;

    /// <summary>
    /// Per prefab, preloading creates only enough inactive instances to reach this count, counting
    /// ones already pooled.
    /// </summary>
    public int preloadCount = 30;

    protected override void Awake()
    {
        // Runs first so PrefabData's own singleton slot is set before preloading.
        base.Awake();

        foreach (GameObject go in mto_PrefabList)
        {
            // GameObjectPool.Instance is only set by that component's own Awake and is not created
            // on demand, so a GameObjectPool must have awoken before this runs.
            GameObjectPool.Instance.PreLoad(go, preloadCount);
        }
    }
}

public class GameObjectPool : ManagerSingleton<GameObjectPool>
{
    /// <summary>
    /// When set, reused instances receive an OnSpawned message; newly instantiated ones do not.
    /// </summary>
    public bool     mo_SendBroadcastMessageEnabled;
    /// <summary>
    /// Active instances grouped by the prefab they came from.
    /// </summary>
    public Dictionary<UnityEngine.Object, List<GameObject>>  mdo_UsedByPrefab    = new Dictionary<UnityEngine.Object,List<GameObject>>();
    /// <summary>
    /// Inactive instances ready for reuse, per prefab; reuse takes from the end of each list.
    /// </summary>
    public Dictionary<UnityEngine.Object, List<GameObject>>   mdo_UnusedByPrefab  = new Dictionary<UnityEngine.Object, List<GameObject>>();
    /// <summary>
    /// Maps each active instance back to its prefab so Unspawn can find the right lists; an
    /// instance absent here is treated as not pooled.
    /// </summary>
    public Dictionary<GameObject, UnityEngine.Object>        mdo_Used            = new Dictionary<GameObject, UnityEngine.Object>();

    private void AddEntry( Dictionary<UnityEngine.Object, List<GameObject>> dict, UnityEngine.Object prefab, GameObject go )
    {
        List<GameObject> list;
        // Creates the per-prefab list on first use, so a key exists for every prefab that has ever
        // had an entry added.
        if (!dict.TryGetValue(prefab, out list))
        {
            list = new List<GameObject>();
            dict.Add(prefab, list);
        }

        list.Add(go);
    }

    private bool RemoveEntry( Dictionary<UnityEngine.Object, List<GameObject>> dict, UnityEngine.Object prefab, GameObject go )
    {
        List<GameObject> list;
        if (!dict.TryGetValue(prefab, out list))
        {
            return false;
        }

        if (list.Exists( p => p == go))
        {
            list.Remove(go);
            return true;
        }

        return false;
    }

    private void AddUnusedGameObject(UnityEngine.Object prefab, GameObject go)
    {
        AddEntry(mdo_UnusedByPrefab, prefab, go);
    }

    private void AddUsedGameObject(UnityEngine.Object prefab, GameObject go)
    {
        // Dictionary.Add throws if the instance is already registered as active, so an instance
        // can be recorded as in use only once.
        mdo_Used.Add(go, prefab);

        AddEntry(mdo_UsedByPrefab, prefab, go);
    }

    /// <summary>
    /// Instantiates spawnCount fresh copies; active ones are recorded as used, inactive ones go
    /// straight to the unused list. A zero or negative count returns an empty list.
    /// </summary>
    List<GameObject> SpawnMultiple( UnityEngine.Object prefab, int spawnCount, bool enabled )
    {
        List<GameObject> spawnedObjects = new List<GameObject>();
        for (int i = 0; i < spawnCount; ++i)
        {
            GameObject go = MonoBehaviour.Instantiate(prefab) as GameObject;
            go.SetActive(enabled);
           
            if( enabled )
            {
                AddUsedGameObject(prefab, go);
            }
            else
            {
                AddUnusedGameObject(prefab, go);
            }

            spawnedObjects.Add(go);
        }

        return spawnedObjects;
    }

    /// <summary>
    /// Shared by Spawn and PreLoad. Example: Spawn 5 with 3 inactive reuses those 3 and
    /// instantiates 2; Spawn 2 with 3 inactive reuses 2 and the remaining count becomes -1, so
    /// nothing is instantiated; PreLoad 30 with 10 inactive reuses none and instantiates 20
    /// inactive.
    /// </summary>
    List<GameObject> SpawnOrPrespawnMultiple(UnityEngine.Object prefab, bool isPrespawn, int spawnCount = -1)
    {
        List<GameObject> spawnedObjects = new List<GameObject>();

        if (prefab == null)
        {
            // A null prefab yields an empty list here, while ComponentPool returns null.
            return spawnedObjects;
        }

        if (mdo_UnusedByPrefab.ContainsKey(prefab))
        {
            List<GameObject> unusedObjects = mdo_UnusedByPrefab[prefab];
            if (unusedObjects.Count > 0)
            {
                // The count still to instantiate once the pool is used up; it goes negative when
                // the pool holds more than requested.
                int spawnedFromUnused = (spawnCount - unusedObjects.Count);
                if (!isPrespawn)
                {
                    int spawnFromUnusedCount = Mathf.Min(spawnCount, unusedObjects.Count);

                    for (int i = 0; i < spawnFromUnusedCount; ++i)
                    {
                        // Taking from the end means each removal shifts no other elements.
                        GameObject go = unusedObjects[unusedObjects.Count - 1];
                        go.SetActive(true);
                        unusedObjects.RemoveAt(unusedObjects.Count - 1);

                        AddUsedGameObject(prefab, go);
                        if (mo_SendBroadcastMessageEnabled)
                        {
                            go.BroadcastMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
                        }

                        spawnedObjects.Add(go);
                    }
                }

                // Applied for preload as well, so preloading only tops the pool up to the
                // requested size.
                spawnCount = spawnedFromUnused;
            }
        }

        // When the prefab has no list or an empty one, spawnCount is still the caller's value and
        // every returned instance is new.
        List<GameObject> newObjects = SpawnMultiple(prefab, spawnCount, !isPrespawn);
        spawnedObjects.AddRange(newObjects);

        return spawnedObjects;
    }

    public List<GameObject> Spawn( UnityEngine.Object prefab, int count )
    {
        return SpawnOrPrespawnMultiple(prefab, false, count);
    }

    public List<GameObject> PreLoad(UnityEngine.Object prefab, int count)
    {
        return SpawnOrPrespawnMultiple(prefab, true, count);
    }

    public bool Unspawn(GameObject objectToDestroy)
    {
        if (objectToDestroy == null)
        {
            return false;
        }

        UnityEngine.Object prefab;
        if (!mdo_Used.TryGetValue(objectToDestroy, out prefab))
        {
            Debug.LogError("PoolManager - Unspawn objectToDestroy not found in used objects");
            return false;
        }

        // Removing from the used map first means a second Unspawn of the same object fails the
        // lookup above and logs an error instead of pooling it twice.
        mdo_Used.Remove(objectToDestroy);
        RemoveEntry(mdo_UsedByPrefab, prefab, objectToDestroy);
        AddEntry(mdo_UnusedByPrefab, prefab, objectToDestroy);
        // Deactivated after the bookkeeping; no message is broadcast on unspawn.
        objectToDestroy.SetActive(false);

        return true;
    }
}

/// <summary>
/// To handle Component pool, useful to reuse object instead of creating a new one
/// </summary>
/// <typeparam name="T">prefab to init</typeparam>
public class ComponentPool<T> : ManagerSingleton<ComponentPool<T>> where T : MonoBehaviour
{
    public bool mo_SendBroadcastMessageEnabled;
    public Dictionary<T, List<T>> mdo_UsedByPrefab = new Dictionary<T, List<T>>();
    public Dictionary<T, List<T>> mdo_UnusedByPrefab = new Dictionary<T, List<T>>();
    /// <summary>
    /// Same bookkeeping as GameObjectPool, keyed by prefab component instead of by object.
    /// </summary>
    public Dictionary<T, T> mdo_Used = new Dictionary<T, T>();

    private void AddEntry(Dictionary<T, List<T>> dict, T prefab, T comp)
    {
        List<T> list;
        if (!dict.TryGetValue(prefab, out list))
        {
            list = new List<T>();
            dict.Add(prefab, list);
        }

        list.Add(comp);
    }

    private bool RemoveEntry(Dictionary<T, List<T>> dict, T prefab, T comp)
    {
        List<T> list;
        if (!dict.TryGetValue(prefab, out list))
        {
            return false;
        }

        if (list.Exists(p => p == comp))
        {
            list.Remove(comp);
            return true;
        }

        return false;
    }

    private void AddUnusedComp(T prefab, T comp)
    {
        AddEntry(mdo_UnusedByPrefab, prefab, comp);
    }

    private void AddUsedComp(T prefab, T comp)
    {
        mdo_Used.Add(comp, prefab);
        AddEntry(mdo_UsedByPrefab, prefab, comp);
    }

    List<T> SpawnMultiple(T prefab, int spawnCount, bool enabled)
    {
        List<T> spawnedObjects = new List<T>();
        for (int i = 0; i < spawnCount; ++i)
        {
            // Instantiating a component clones its whole GameObject and returns the matching
            // component on the copy.
            T component = Instantiate(prefab) as T;
            component.gameObject.SetActive(enabled);

            if (enabled)
            {
                AddUsedComp(prefab, component);
            }
            else
            {
                AddUnusedComp(prefab, component);
            }

            spawnedObjects.Add(component);
        }

        return spawnedObjects;
    }

    List<T> SpawnOrPrespawnMultiple(T prefab, bool isPrespawn, int spawnCount = -1)
    {
        if (prefab == null)
        {
            // Null prefab gives null rather than an empty list.
            return null;
        }

        List<T> spawnedObjects = new List<T>();

        if (mdo_UnusedByPrefab.ContainsKey(prefab))
        {
            List<T> unusedObjects = mdo_UnusedByPrefab[prefab];
            if (unusedObjects.Count > 0)
            {
                // Same arithmetic as GameObjectPool: negative when more are pooled than requested,
                // which makes the instantiation loop below run zero times.
                int spawnedFromUnused = (spawnCount - unusedObjects.Count);
                if (!isPrespawn)
                {
                    int spawnFromUnusedCount = Mathf.Min(spawnCount, unusedObjects.Count);
                    for (int i = 0; i < spawnFromUnusedCount; ++i)
                    {
                        T comp = unusedObjects[unusedObjects.Count - 1];
                        comp.gameObject.SetActive(true);
                        unusedObjects.RemoveAt(unusedObjects.Count - 1);

                        AddUsedComp(prefab, comp);
                        if (mo_SendBroadcastMessageEnabled)
                        {
                            comp.gameObject.BroadcastMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
                        }

                        spawnedObjects.Add(comp);
                    }
                }

                spawnCount = spawnedFromUnused;
            }
        }

        List<T> newObjects = SpawnMultiple(prefab, spawnCount, !isPrespawn);
        spawnedObjects.AddRange(newObjects);

        return spawnedObjects;
    }

    /// <summary>
    /// True when at least one inactive instance of this prefab is pooled, so spawning one would
    /// reuse rather than instantiate.
    /// </summary>
    public bool IsAvailablePreloaded(T prefab)
    {
        if (!mdo_UnusedByPrefab.ContainsKey(prefab))
        {
            return false;
        }

        List<T> unusedObjects = mdo_UnusedByPrefab[prefab];
        return (unusedObjects.Count > 0);
    }

    public T SpawnOne(T prefab)
    {
        // Takes the only element of a one-item spawn, which is a reused instance when one is
        // pooled.
        return SpawnOrPrespawnMultiple(prefab, false, 1)[0];
    }

    public List<T> Spawn(T prefab, int count)
    {
        return SpawnOrPrespawnMultiple(prefab, false, count);
    }

    public List<T> PreLoad(T prefab, int count)
    {
        return SpawnOrPrespawnMultiple(prefab, true, count);
    }

    public bool Unspawn(T objectToUnspawn)
    {
        if (objectToUnspawn == null)
        {
            return false;
        }

        T prefab;
        if (!mdo_Used.TryGetValue(objectToUnspawn, out prefab))
        {
            Debug.LogError("PoolManager - Unspawn objectToDestroy not found in used objects");
            return false;
        }

        mdo_Used.Remove(objectToUnspawn);
        RemoveEntry(mdo_UsedByPrefab, prefab, objectToUnspawn);
        AddEntry(mdo_UnusedByPrefab, prefab, objectToUnspawn);
        // Deactivates the component's whole GameObject, matching how spawned instances are
        // activated.
        objectToUnspawn.gameObject.SetActive(false);

        return true;
    }
}
