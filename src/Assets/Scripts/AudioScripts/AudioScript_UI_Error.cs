/*
 * Handles only the eGeneric UI sound event, which plays, stops or checks one inspector-configured
 * audio ID. Any other event does nothing, and IsPlaying reports false for it.
 */
namespace Game
{
    using UnityEngine;

    public class AudioScript_UI_Error : MonoBehaviour 
	{
        [SerializeField]
        private string audioID;

        /// <summary>
        /// Every call passes the same script name to the manager, so Play and Stop refer to the
        /// same entry for this ID.
        /// </summary>
        public void Play( UISound.SoundEvent value )
        {
            switch (value)
            {
                case UISound.SoundEvent.eGeneric:
                    ManagerSingleton<AudioScripts>.Instance.PlayAudioScript(audioID, "AudioScript_UI_Error");
                    break;
            }
        }

        public void Stop(UISound.SoundEvent value)
        {
            switch (value)
            {
                case UISound.SoundEvent.eGeneric:
                    ManagerSingleton<AudioScripts>.Instance.StopAudioScript(audioID, "AudioScript_UI_Error");
                    break;
            }
        }

        public bool IsPlaying(UISound.SoundEvent value)
        {
            switch (value)
            {
                case UISound.SoundEvent.eGeneric:
                    // Checks AudioController directly, not the AudioScripts manager used by Play
                    // and Stop.
                    return AudioController.IsPlaying(audioID);
            }
            return false;
        }
	}
}
