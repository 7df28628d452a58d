/*
 * Starts and stops one music track, named by the inspector-set audio ID, through the AudioScripts
 * manager. Stop passes a fixed -1 rather than a configured fade value.
 */
namespace Game
{
    using UnityEngine;

    public class AudioScript_Music_Home_Run : MonoBehaviour
    {
        [SerializeField]
        private string _audioID;
        public string AudioID
        {
            get { return _audioID; }
        }
        public void Play()
        {
            ManagerSingleton<AudioScripts>.Instance.PlayMusicScript(AudioID, "AudioScript_Music_Home_Run");
        }

        public void Stop()
        {
            ManagerSingleton<AudioScripts>.Instance.StopMusicScript(AudioID, -1f );
        }
    }
}
