/*
 * Crowd reaction for a failed catch, built from four positive and negative audio ID pairs. Play
 * forwards every pair to AudioScripts.PlayCrowdScript.
 */
using UnityEngine;

namespace Game
{
	public class AudioScript_Crowd_CatchFail : MonoBehaviour
	{
		[SerializeField]
		string 					audioIDPositive;
		[SerializeField]
		string 					audioIDNegative;

		/// <summary>
		/// Pairs two to four fall back to one shared default ID string when left unset.
		/// </summary>
		[SerializeField]
		string 					audioIDPositive2	= "sfx_crowd_empty";
		[SerializeField]
		string 					audioIDNegative2	= "sfx_crowd_empty";

		[SerializeField]
		string 					audioIDPositive3	= "sfx_crowd_empty";
		[SerializeField]
		string 					audioIDNegative3	= "sfx_crowd_empty";

		[SerializeField]
		string 					audioIDPositive4	= "sfx_crowd_empty";
		[SerializeField]
		string 					audioIDNegative4	= "sfx_crowd_empty";


		/// <summary>
		/// Every pair is passed the same _isPositiveReaction value and a literal name tag.
		/// </summary>
		public void Play(bool _isPositiveReaction)
		{
			ManagerSingleton<AudioScripts>.Instance.PlayCrowdScript(_isPositiveReaction, audioIDPositive, audioIDNegative, "AudioScript_Crowd_CatchFail" );
			ManagerSingleton<AudioScripts>.Instance.PlayCrowdScript(_isPositiveReaction, audioIDPositive2, audioIDNegative2, "AudioScript_Crowd_CatchFail" );
			ManagerSingleton<AudioScripts>.Instance.PlayCrowdScript(_isPositiveReaction, audioIDPositive3, audioIDNegative3, "AudioScript_Crowd_CatchFail" );
			ManagerSingleton<AudioScripts>.Instance.PlayCrowdScript(_isPositiveReaction, audioIDPositive4, audioIDNegative4, "AudioScript_Crowd_CatchFail" );
		}
	}
}
