/*
 * Exposes the team selection screen's TeamPanel array and spotlight objects to other code, and can
 * switch off every assigned spotlight.
 */
using UnityEngine;

namespace Game
{
    public class TeamUniformPanels : MonoBehaviour
    {
        [SerializeField]
        private TeamPanel[] _teamPanel = null;

        [SerializeField]
        private GameObject[] _spotLights = null;
        
        public TeamPanel[] TeamPanel { get { return _teamPanel; } }
        
        public GameObject[] SpotLights { get { return _spotLights; } }

        public void DisableSpotsLight()
        {
            // The _spotLights array must be assigned; null entries in it are skipped.
            for (int i = 0; i < SpotLights.Length; i++)
            {
                if (SpotLights[i] != null)
                {
                    SpotLights[i].SetActive(false);
                }
            }
        }
    }
}
