/*
 * Asset holding a list of credits labels, which Init replaces wholesale.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class CreditsLabels : ScriptableObject
    {
        #region Fields

        [SerializeField]
        public List<CreditsLabel> _labels;

        #endregion Fields

        #region Functions

        public void Init(List<CreditsLabel> labels)
        {
            // Stores the caller's list reference, so later edits the caller makes to that list
            // show up here.
            _labels = labels;
        }

        #endregion Functions
    }
}
