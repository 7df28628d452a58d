/*
 * Caches Resources.Load results by path so each path loads once, and can later drop a cached
 * prefab and destroy it.
 */
using UnityEngine;
using System.Collections.Generic;

public static class PrefabHelper
{
    static Dictionary<string, Object> Paths = new Dictionary<string, Object>();

    public static Object GetPrefab(string ressourcePath)
    {
        Object result;

        if (!Paths.TryGetValue(ressourcePath, out result))
        {
            result = Resources.Load(ressourcePath);
            // A failed load is cached too, so later calls with that path return null without
            // retrying.
            Paths.Add(ressourcePath, result);
        }

        return result;
    }

    public static void DestroyPrefab(Object prefab)
    {
        string path = null;
        // Linear search by value; if several paths hold the same object, only the last match is
        // removed.
        foreach (var pair in Paths)
        {
            if (prefab == pair.Value)
            {
                path = pair.Key;
            }
        }

        if (path == null)
        {
            Debug.LogWarning("Prefab not found... you load this object without");
            return;
        }

        Paths.Remove(path);
        Object.DestroyImmediate(prefab);
    }
}
