/*
 * Sends four inspector-set crowd audio ID pairs to AudioScripts on Play, like the other crowd
 * scripts. It also keeps the AudioIds value each PlayCrowdScript call returns, so Stop can later
 * pass those four values to StopDelayedAudioScript. Because Play calls Stop before issuing new
 * requests, at most one set of results is held at any time.
 */
using UnityEngine;

namespace Game
{
	public class AudioScript_Crowd_GenericContact : MonoBehaviour
	{
		[SerializeField]
		string audioIDPositive;
		[SerializeField]
		string audioIDNegative;
		/// <summary>
		/// Holds the slot-one result from the latest Play. Null means nothing is recorded, either
		/// before the first Play or after a Stop.
		/// </summary>
		private AudioScripts.AudioIds _lastPlayed;

		[SerializeField]
		string audioIDPositive2 = "sfx_crowd_empty";
		[SerializeField]
		string audioIDNegative2 = "sfx_crowd_empty";
		private AudioScripts.AudioIds _lastPlayed2;

		[SerializeField]
		string audioIDPositive3 = "sfx_crowd_empty";
		[SerializeField]
		string audioIDNegative3 = "sfx_crowd_empty";
		private AudioScripts.AudioIds _lastPlayed3;

		[SerializeField]
		string audioIDPositive4 = "sfx_crowd_empty";
		[SerializeField]
		string audioIDNegative4 = "sfx_crowd_empty";
		private AudioScripts.AudioIds _lastPlayed4;

		/// <summary>
		/// Passed as the name on every play and stop call. It is protected, so a derived class can
		/// assign its own name.
		/// </summary>
		protected string _scriptName = "AudioScript_Crowd_GenericContact";

		public void Play( bool _isPositiveReaction )
		{
			// Stops the previous set first. Otherwise the four fields would be overwritten and the
			// old results would never reach StopDelayedAudioScript.
			Stop( );
			_lastPlayed = ManagerSingleton<AudioScripts>.Instance.PlayCrowdScript( _isPositiveReaction, audioIDPositive, audioIDNegative, _scriptName );
			_lastPlayed2 = ManagerSingleton<AudioScripts>.Instance.PlayCrowdScript( _isPositiveReaction, audioIDPositive2, audioIDNegative2, _scriptName );
			_lastPlayed3 = ManagerSingleton<AudioScripts>.Instance.PlayCrowdScript( _isPositiveReaction, audioIDPositive3, audioIDNegative3, _scriptName );
			_lastPlayed4 = ManagerSingleton<AudioScripts>.Instance.PlayCrowdScript( _isPositiveReaction, audioIDPositive4, audioIDNegative4, _scriptName );
		}

		public void Stop( )
		{
			// Each slot is checked separately, so a slot with no recorded result is skipped.
			if (_lastPlayed != null)
				ManagerSingleton<AudioScripts>.Instance.StopDelayedAudioScript( _lastPlayed, _scriptName );
			if (_lastPlayed2 != null)
				ManagerSingleton<AudioScripts>.Instance.StopDelayedAudioScript( _lastPlayed2, _scriptName );
			if (_lastPlayed3 != null)
				ManagerSingleton<AudioScripts>.Instance.StopDelayedAudioScript( _lastPlayed3, _scriptName );
			if (_lastPlayed4 != null)
				ManagerSingleton<AudioScripts>.Instance.StopDelayedAudioScript( _lastPlayed4, _scriptName );
			
			
			// Clearing the fields makes a second Stop call send no requests.
			_lastPlayed = null;
			_lastPlayed2 = null;
			_lastPlayed3 = null;
			_lastPlayed4 = null;
		}
	}
}
