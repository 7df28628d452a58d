/*
 * Plays one inspector-configured sound effect through the shared AudioScripts manager. Callers can
 * also poll whether that same audio ID is still playing.
 */
namespace Game
{
    using UnityEngine;

    public class AudioScript_Sfx_Ui_Error : MonoBehaviour
    {
        [SerializeField]
        private string audioID;
        public void Play()
        {
            ManagerSingleton<AudioScripts>.Instance.PlayAudioScript(audioID, "AudioScript_Sfx_Ui_Error" );
        }
        public bool IsPlaying()
        {
            return ManagerSingleton<AudioScripts>.Instance.IsAudioPlaying( audioID );
        }
    }
}
