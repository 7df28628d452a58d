/*
 * Plays one inspector-configured UI sound through the shared AudioScripts manager. It offers no
 * stop or status query.
 */
namespace Game
{
    using UnityEngine;

    public class AudioScript_UI_AchievementReached : MonoBehaviour 
	{	
        [SerializeField]
        private string audioID;
        public void Play( )
        {
            ManagerSingleton<AudioScripts>.Instance.PlayAudioScript(audioID, "AudioScript_UI_AchievementReached");
        }
	}
}
