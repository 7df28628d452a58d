/*
 * Routes UI sound events to inspector-configured audio IDs and plays, stops or queries the
 * matching sound. GetAudioId maps ten events, each to its own field, and Play, Stop and IsPlaying
 * all go through it. An event with no case, or a blank field, therefore turns each call into a
 * no-op and makes IsPlaying return false.
 */
namespace Game
{
    using UnityEngine;

    public class AudioScript_UI_Select : MonoBehaviour 
	{
        [SerializeField]
        string audioIDStartMenu;
        [SerializeField]
        string audioIDSelect;
        [SerializeField]
        string audioIDReady;
        [SerializeField]
        string audioIDUnready;
        [SerializeField]
        string audioIDStartGame;
        [SerializeField]
        string audioIDPause;
        [SerializeField]
        string audioIDValueIncrease;
        [SerializeField]
        string audioIDValueDecrease;
        [SerializeField]
        string audioIDRandom;
        [SerializeField]
        string audioIDValueSwapHome;
        [SerializeField]
        string audioIDVolume;

        /// <summary>
        /// Falls back to string.Empty when the event has no case. For example, eUnready is not
        /// listed here, so Play(eUnready) plays nothing on this component.
        /// </summary>
        private string GetAudioId( UISound.SoundEvent value )
        {
            string audioId = string.Empty;
            switch (value)
            {
                case UISound.SoundEvent.eGeneric :
                    audioId = audioIDSelect;
                    break;
                case UISound.SoundEvent.eStartMenu :
                    audioId = audioIDStartMenu;
                    break;
                case UISound.SoundEvent.eStartGame :
                    audioId = audioIDStartGame;
                    break;
                case UISound.SoundEvent.eReady :
                    audioId = audioIDReady;
                    break;
                case UISound.SoundEvent.eIncrease :
                    audioId = audioIDValueIncrease;
                    break;
                case UISound.SoundEvent.eDecrease :
                    audioId = audioIDValueDecrease;
                    break;
                case UISound.SoundEvent.eRandom :
                    audioId = audioIDRandom;
                    break;
                case UISound.SoundEvent.eSwapHome :
                    audioId = audioIDValueSwapHome;
                    break;
                case UISound.SoundEvent.eVolume :
                    audioId = audioIDVolume;
                    break;
                case UISound.SoundEvent.ePause :
                    audioId = audioIDPause;
                    break;
            }
            return audioId;
        }

        /// <summary>
        /// Every event is sent with the same script name, "AudioScript_UI_Select", and only the
        /// audio ID varies.
        /// </summary>
        public void Play( UISound.SoundEvent value )
        {
            string audioId = GetAudioId(value);
            // IsNullOrEmpty catches both the unmatched-event fallback and a field left blank in
            // the inspector.
            if (!string.IsNullOrEmpty(audioId))
            {
                ManagerSingleton<AudioScripts>.Instance.PlayAudioScript(audioId, "AudioScript_UI_Select");
            }
        }
        /// <summary>
        /// Uses the same lookup as Play, so stopping an event targets exactly the ID that playing
        /// it would start.
        /// </summary>
        public void Stop(UISound.SoundEvent value)
        {
            string audioId = GetAudioId(value);
            if (!string.IsNullOrEmpty(audioId))
            {
                ManagerSingleton<AudioScripts>.Instance.StopAudioScript(audioId, "AudioScript_UI_Select");
            }
        }
        public bool IsPlaying(UISound.SoundEvent value)
        {
            bool isPlaying = false;
            string audioId = GetAudioId(value);
            if (!string.IsNullOrEmpty(audioId))
            {
                // The status check goes to AudioController directly, not through the AudioScripts
                // manager that Play and Stop use.
                isPlaying = AudioController.IsPlaying(audioId);
            }
            return isPlaying;
        }
	}
}
