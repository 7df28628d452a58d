/*
 * Unity asset holding one PositionStats entry per defensive position, looked up by casting the
 * eDefensePosition value to a list index, so the list order must match the enum order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class PositionStatsList : ScriptableObject
    {
        //eDefensePosition order 
        [SerializeField]
        List<PositionStats> _positionList = new List<PositionStats>();

        public PositionStats GetPositionStats(eDefensePosition eDefensePosition)
        {
            return _positionList[(int) eDefensePosition];
        }
    }
}
