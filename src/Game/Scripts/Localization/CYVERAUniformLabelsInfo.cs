/*
 * Serves uniform label entries by string key from a serialized list, indexing them into a
 * dictionary on the first Get call.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class CYVERAUniformLabelsInfo : ScriptableObject
    {
        [SerializeField]
        private List<CYVERAUniformLabelInfo> _infos;

        /// <summary>
        /// Built from _infos only when still null and never rebuilt, so calling Init after a lookup
        /// does not change later results.
        /// </summary>
        private Dictionary<string, CYVERAUniformLabelInfo> _map;

        public void Init(List<CYVERAUniformLabelInfo> infos)
        {
            _infos = infos;
        }

        public CYVERAUniformLabelInfo Get(string key)
        {
            CYVERAUniformLabelInfo cyveraUniformLabelInfo = null;
            if (_map == null)
            {
                BuildMap();
            }

            // An unknown key leaves the result null, so Get returns null rather than throwing.
            _map.TryGetValue(key, out cyveraUniformLabelInfo);
            return cyveraUniformLabelInfo;
        }

        private void BuildMap()
        {
            _map = new Dictionary<string, CYVERAUniformLabelInfo>();
            // Dictionary.Add throws on a repeated key, so each entry's key must be unique.
            _infos.ForEach(i => _map.Add(i.key, i));
        }
    }
}
