/*
 * Chooses between two inspector-configured UI sounds by event: eGeneric plays the pause sound and
 * eUnpause plays the unpause sound. Any other event is ignored, and there is no stop or status
 * query.
 */
namespace Game
{
    using UnityEngine;

    public class AudioScript_UI_Pause : MonoBehaviour 
	{
        [SerializeField]
        private string audioIDPause;
        [SerializeField]
        private string audioIDUnpause;

        public void Play( UISound.SoundEvent value )
        {
            switch (value)
            {
                case UISound.SoundEvent.eGeneric:
                    ManagerSingleton<AudioScripts>.Instance.PlayAudioScript(audioIDPause, "AudioScript_UI_Pause");
                    break;
                case UISound.SoundEvent.eUnpause:
                    ManagerSingleton<AudioScripts>.Instance.PlayAudioScript(audioIDUnpause, "AudioScript_UI_Pause" );
                    break;
            }
        }
	}
}
