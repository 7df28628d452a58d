/*
 * Starts and stops one music track through the shared AudioScripts manager. Both calls use the
 * inspector-set audio ID, and Stop forwards the configured _fadeOut value.
 */
namespace Game
{
    using UnityEngine;

    public class AudioScript_Music_Menus : MonoBehaviour
    {
        [SerializeField]
        private string _audioID;

        [SerializeField]
        private float _fadeOut;
        public string AudioID
        {
            get { return _audioID; }
        }
        public void Play()
        {
            ManagerSingleton<AudioScripts>.Instance.PlayMusicScript(AudioID, "AudioScript_Music_Menus");
        }

        public void Stop()
        {
            ManagerSingleton<AudioScripts>.Instance.StopMusicScript(AudioID, _fadeOut);
        }
    }
}
