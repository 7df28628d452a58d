/*
 * Requests a crowd sound by sending the single audio ID as both the positive and negative choice,
 * with the flag fixed to true.
 */
using UnityEngine;

namespace Game
{
    public class AudioScript_Crowd_StealAttempt : MonoBehaviour
    {
        [SerializeField] private string audioID;
        
        public void Play()
        {
            ManagerSingleton<AudioScripts>.Instance.PlayCrowdScript(true, audioID, audioID, nameof(AudioScript_Crowd_StealAttempt));
        }
    }
}
