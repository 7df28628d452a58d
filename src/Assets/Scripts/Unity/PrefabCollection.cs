/*
 * Indexes prefabs by their Unity tag so they can be looked up by tag at runtime. Add files each
 * non-null GameObject under its current tag. Remove takes it out again and drops the tag once its
 * list is empty, and the two Find methods read those lists. The dictionary is created in Init, so
 * lookups and changes depend on Init having run first.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections.ObjectModel;

namespace Game
{
    public class PrefabCollection : ManagerSingleton<PrefabCollection>
    {
        /// <summary>
        /// Shared empty result for unknown tags, so FindAllWithTag never returns null and allocates
        /// nothing on a miss.
        /// </summary>
        private static readonly ReadOnlyCollection<Object> _emptyPrefabList = new ReadOnlyCollection<Object>(new List<Object>(0));
        private Dictionary<string, List<Object>> _prefabs;

        public Object FindWithTag(string tag)
        {
            Object prefab = null;

            List<Object> prefabList = null;
            if (_prefabs.TryGetValue(tag, out prefabList))
            {
                // Index 0 always exists here because Remove deletes a tag's entry as soon as its
                // list empties; the earliest-added prefab still present is returned.
                prefab = prefabList[0];
            }

            return prefab;
        }

        public ReadOnlyCollection<Object> FindAllWithTag(string tag)
        {
            List<Object> prefabList = null;
            ReadOnlyCollection<Object> result = null;
            if (_prefabs.TryGetValue(tag, out prefabList))
            {
                // Wraps the live list, so later Add or Remove calls for this tag show through the
                // returned collection.
                result = prefabList.AsReadOnly();
            }
            else
            {
                result = _emptyPrefabList;
            }
            return result;
        }

        public void Add(GameObject prefab)
        {
            if (prefab != null)
            {
                List<Object> prefabList = null;
                // Filed under the tag the object has at this moment; Remove later looks under
                // whatever tag it has then.
                if (_prefabs.TryGetValue(prefab.tag, out prefabList))
                {
                    prefabList.Add(prefab);
                }
                else
                {
                    prefabList = new List<Object>();
                    prefabList.Add(prefab);
                    _prefabs.Add(prefab.tag, prefabList);
                }
            }
        }

        public void Remove(GameObject prefab)
        {
            bool result = false;
            if (prefab != null)
            {
                List<Object> prefabList = null;
                if (_prefabs.TryGetValue(prefab.tag, out prefabList))
                {
                    // List.Remove drops only the first match, so a prefab added twice needs two
                    // removals before its tag disappears.
                    result = prefabList.Remove(prefab);
                    if (prefabList.Count == 0)
                    {
                        _prefabs.Remove(prefab.tag);
                    }
                }
            }
        }

        protected override void Init()
        {
            base.Init();
            _prefabs = new Dictionary<string, List<Object>>();
        }
    }
}
