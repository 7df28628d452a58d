/*
 * Plays and stops a single crowd audio ID, chosen in the inspector, through the AudioScripts
 * singleton.
 */
using UnityEngine;

namespace Game
{
	public class AudioScript_Crowd_DefaultMedium : MonoBehaviour
	{
		[SerializeField]
		string audioID;


		public void Play( )
		{
			// Calling Stop first means a repeated Play issues stop-then-play for this ID each
			// time.
			Stop( );
			ManagerSingleton<AudioScripts>.Instance.PlayAudioScript( audioID, "AudioScript_Crowd_DefaultMedium" );
		}


		public void Stop( )
		{
			ManagerSingleton<AudioScripts>.Instance.StopAudioScript( audioID, "AudioScript_Crowd_DefaultMedium" );
		}

		public void StopWithFade( )
		{
			ManagerSingleton<AudioScripts>.Instance.StopAudioScript( audioID, "AudioScript_Crowd_DefaultMedium", 1f );
		}
	}
}
