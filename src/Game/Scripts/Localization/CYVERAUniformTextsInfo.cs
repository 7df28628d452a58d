/*
 * Serves uniform text entries by eUniform from a serialized list, building the lookup dictionary
 * on the first Get call.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class CYVERAUniformTextsInfo : ScriptableObject
    {
        [SerializeField]
        private List<CYVERAUniformTextInfo> _infos;

        private Dictionary<eUniform, CYVERAUniformTextInfo> _map;

        public void Init(List<CYVERAUniformTextInfo> infos)
        {
            _infos = infos;
        }

        public CYVERAUniformTextInfo Get(eUniform uniform)
        {
            if(_map == null)
            {
                _map = new Dictionary<eUniform, CYVERAUniformTextInfo>();
                // Add throws on a repeated Id, and the map is never rebuilt afterwards, so a later
                // Init has no effect on lookups.
                _infos.ForEach(i => _map.Add(i.Id, i));
            }
            // The indexer throws KeyNotFoundException for a uniform with no entry, unlike the
            // label lookup, which returns null.
            return _map[uniform];
        }
    }
}
