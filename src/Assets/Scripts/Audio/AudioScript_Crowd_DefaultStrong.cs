/*
 * Plays and stops one inspector-chosen crowd audio ID through the shared AudioScripts manager.
 */
using UnityEngine;

namespace Game
{
	public class AudioScript_Crowd_DefaultStrong : MonoBehaviour
	{
		[SerializeField]
		string audioID;


		public void Play( )
		{
			// The play request is sent directly, with no stop request before it.
			ManagerSingleton<AudioScripts>.Instance.PlayAudioScript( audioID, "AudioScript_Crowd_DefaultStrong" );
		}


		public void Stop( )
		{
			ManagerSingleton<AudioScripts>.Instance.StopAudioScript( audioID, "AudioScript_Crowd_DefaultStrong" );
		}

		public void StopWithFade( )
		{
			// Identical to Stop apart from the extra 1f argument.
			ManagerSingleton<AudioScripts>.Instance.StopAudioScript( audioID, "AudioScript_Crowd_DefaultStrong", 1f );
		}
	}
}
