/*
 * Plays the configured audio ID as a 3D sound through the AudioScripts manager.
 */
using UnityEngine;

namespace Game
{
    public class AudioScript_Gameplay_FielderCatch : MonoBehaviour
    {
        [SerializeField] private string audioID;
        
        public void Play()
        {
            // The sound's source is the baseball, not this component's GameObject.
            ManagerSingleton<AudioScripts>.Instance.Play3DAudioScript(audioID
                , nameof(AudioScript_Gameplay_FielderCatch)
                , ManagerSingleton<BallGameModel>.Instance.Baseball.transform);
        }
    }
}
