/*
 * Plays a single inspector-configured voice line through the shared AudioScripts manager. It
 * offers no stop or status query.
 */
namespace Game
{
    using UnityEngine;

    public class AudioScript_VO_UmpireWalk : MonoBehaviour
    {
        [SerializeField]
        private string audioID;
        public void Play()
        {
            ManagerSingleton<AudioScripts>.Instance.PlayAudioScript(audioID, "AudioScript_VO_UmpireWalk" );
        }
    }
}
