/*
 * Maps back-style UI sound events to inspector-configured audio IDs and plays, stops or queries
 * them. Play, Stop and IsPlaying all use GetAudioId for the lookup, so all three agree on which ID
 * an event uses. An event with no mapping, or one whose field is blank, turns each call into a
 * no-op and makes IsPlaying return false.
 */
namespace Game
{
    using UnityEngine;

    public class AudioScript_UI_Back : MonoBehaviour 
	{
        [SerializeField]
        string audioIDBack;
        [SerializeField]
        string audioIDUnready;
        [SerializeField]
        string audioIDUnpause;

        /// <summary>
        /// Returns empty for any event other than eGeneric, eUnready and eUnpause.
        /// </summary>
        private string GetAudioId( UISound.SoundEvent value )
        {
            string audioId = string.Empty;
            switch (value)
            {
                case UISound.SoundEvent.eGeneric:
                    audioId = audioIDBack;
                    break;
                case UISound.SoundEvent.eUnready:
                    audioId = audioIDUnready;
                    break;
                case UISound.SoundEvent.eUnpause:
                    audioId = audioIDUnpause;
                    break;
            }
            return audioId;
        }

        public void Play( UISound.SoundEvent value )
        {
            string audioId = GetAudioId(value);
            if( !string.IsNullOrEmpty( audioId ) )
            {
                ManagerSingleton<AudioScripts>.Instance.PlayAudioScript( audioId, "AudioScript_UI_Back");

            }
        }

        public void Stop(UISound.SoundEvent value)
        {
            string audioId = GetAudioId(value);
            if (!string.IsNullOrEmpty(audioId))
            {
                ManagerSingleton<AudioScripts>.Instance.StopAudioScript(audioId, "AudioScript_UI_Back");
            }
        }

        public bool IsPlaying(UISound.SoundEvent value)
        {
            bool isPlaying = false;
            string audioId = GetAudioId(value);
            if (!string.IsNullOrEmpty(audioId))
            {
                // Asks AudioController directly instead of the AudioScripts manager that Play and
                // Stop go through.
                isPlaying = AudioController.IsPlaying(audioId);
            }
            return isPlaying;
        }
	}
}
