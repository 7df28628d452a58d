/*
 * Asset holding the credits as an ordered list of groups.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class CreditsData : ScriptableObject
    {
        #region Fields

        public List<CreditsGroup> Groups;

        #endregion Fields
    }
}
