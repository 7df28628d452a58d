/*
 * Maps each AI difficulty to its editor-set data by position in a list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class DifficultyConstants : ScriptableObject
    {
        #region Exposed variables

        [SerializeField] private List<DifficultyData> _difficultyDataList = new List<DifficultyData>();

        #endregion Exposed variables

        #region Functions

        public DifficultyData GetCurrentDifficultyData(eAiDifficulty aiDifficulty)
        {
            // Uses the enum's integer value as the list index. The list order must therefore match
            // the enum and hold an entry for every value used; a missing entry makes the List
            // indexer throw.
            return _difficultyDataList[(int)aiDifficulty];
        }

        #endregion Functions
    }
}
