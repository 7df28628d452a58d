/*
 * Plays one inspector-configured voice line through the shared AudioScripts manager. Callers can
 * poll whether that same audio ID is still playing.
 */
namespace Game
{
    using UnityEngine;

    public class AudioScript_VO_UmpirePlayBall : MonoBehaviour
    {
        [SerializeField]
        private string audioID;
        public void Play()
        {
            ManagerSingleton<AudioScripts>.Instance.PlayAudioScript(audioID, "AudioScript_VO_UmpirePlayBall");
        }
        public bool IsPlaying()
        {
            return ManagerSingleton<AudioScripts>.Instance.IsAudioPlaying(audioID);
        }
    }
}
