/*
 * Plays one Inspector-set audio ID through AudioScripts.PlayAudioScript, labelled with this class
 * name and taking no reaction flag.
 */
using UnityEngine;

namespace Game
{
    public class AudioScript_Crowd_StartGame : MonoBehaviour
    {
        [SerializeField] private string audioID;
        
        public void Play()
        {
            ManagerSingleton<AudioScripts>.Instance.PlayAudioScript(audioID, nameof(AudioScript_Crowd_StartGame));
        }
    }
}
