/*
 * Also balances volumes. Init looks up one component of each AudioScript_* type and exposes it as
 * a property; the scripts pass their audio IDs and their own name, used only for logging. The
 * current music object is remembered so IsMusicPlaying and StopMusicScript can tell which track is
 * on. Each VolumeCategory volume is applied to a list of toolkit categories set in the inspector.
 * The crowd categories are re-applied after every effects change, lowered while the user pauses
 * the simulation.
 */
using UnityEngine;

namespace Game
{
	// Plays the game's sounds through the audio toolkit (AudioController). The AudioScript_* components it hands out
	// sit on this object or on its children; each one knows the audio IDs of its sound and calls back here to play them.
	public class AudioScripts : ManagerSingleton<AudioScripts>
	{
		/// <summary>
		/// The values index _categoryVolumes, which holds one entry per value, so a new value needs
		/// a new entry there and a case in GetCategories.
		/// </summary>
		public enum VolumeCategory
		{
			Music = 0,
			SFX,
			VO
		}

		// What a crowd reaction started: the audio ID chosen and the audio object playing it.
		public class AudioIds
		{
			/// <summary>
			/// Built only by PlayCrowdScript, and only when AudioController.Play returned an
			/// object.
			/// </summary>
			public AudioIds( string aAudioID, AudioObject aAudioObject )
			{
				AudioID = aAudioID;
				AudioObject = aAudioObject;
			}

			public string AudioID { get; private set; }
			public AudioObject AudioObject { get; private set; }
		}

		// Audio toolkit categories driven by each options volume.
		[SerializeField]
		string[]				_musicCategories;
		/// <summary>
		/// Categories the effects volume drives; SetCategoryVolume re-applies the crowd volume
		/// right after setting these.
		/// </summary>
		[SerializeField]
		string[]				_sfxCategories;
		/// <summary>
		/// Categories the voice volume drives.
		/// </summary>
		[SerializeField]
		string[]				_voCategories;

		// Crowd categories (part of the SFX ones) lowered while the player has the game paused.
		[SerializeField]
		string[]				_crowdCategories;
		/// <summary>
		/// Multiplier on the effects volume for the crowd while paused: with effects at 0.8 the
		/// crowd plays at 0.8 × 0.25 = 0.2.
		/// </summary>
		[SerializeField]
		float					_crowdPauseAttenuation = 0.25f;

		/// <summary>
		/// When on, every play and stop is logged with the script name; see DebugAudio.
		/// </summary>
		[SerializeField]
		bool					_debugAudio = false;

		/// <summary>
		/// The last volume set for Music, SFX and VO, in VolumeCategory order, all full until
		/// SetCategoryVolume is called. Only the SFX entry is read back, by SetCrowdAttenuation.
		/// </summary>
		float[]					_categoryVolumes = { 1f, 1f, 1f };

		/// <summary>
		/// The object returned by the last PlayMusicScript, cleared by StopMusicScript;
		/// IsMusicPlaying compares against it.
		/// </summary>
		AudioObject				_currentMusic;

		#region Crowd
		/// <summary>
		/// Each property below is set in Init and stays null when no matching component is found.
		/// </summary>
		public AudioScript_Crowd_Ball CrowdBallSound { get; private set; }
		public AudioScript_Crowd_Bunt CrowdBuntSound { get; private set; }
		public AudioScript_Crowd_CatchSuccess CrowdCatchSuccessSound { get; private set; }
		public AudioScript_Crowd_CatchSuccessSpecial CrowdCatchSuccessSpecialSound { get; private set; }
		public AudioScript_Crowd_CaughtStealing CrowdCaughtStealingSound { get; private set; }
		public AudioScript_Crowd_DefaultLow CrowdDefaultLowSound { get; private set; }
		public AudioScript_Crowd_DefaultMedium CrowdDefaultMediumSound { get; private set; }
		public AudioScript_Crowd_DefaultStrong CrowdDefaultStrongSound { get; private set; }
		public AudioScript_Crowd_Double CrowdDoubleSound { get; private set; }
		public AudioScript_Crowd_DoublePlay CrowdDoublePlaySound { get; private set; }
		public AudioScript_Crowd_Error CrowdErrorSound { get; private set; }
		public AudioScript_Crowd_FoulBall CrowdFoulBallSound { get; private set; }
		public AudioScript_Crowd_FoulBunt2Strikes CrowdFoulBunt2StrikeOutSound { get; private set; }
		public AudioScript_Crowd_GrandSlam CrowdGrandSlamSound { get; private set; }
		public AudioScript_Crowd_GroundRuleDouble CrowdGroundRuleDoubleSound { get; private set; }
		public AudioScript_Crowd_HitByPitch CrowdHitByPitchSound { get; private set; }
		public AudioScript_Crowd_HomeRun CrowdHomeRunSound { get; private set; }
		public AudioScript_Crowd_HomeRun_InsidePark CrowdHomeRunInsideParkSound { get; private set; }
		public AudioScript_Crowd_Out CrowdOutSound { get; private set; }
		public AudioScript_Crowd_PickoffAttempt CrowdPickoffAttemptSound { get; private set; }
		public AudioScript_Crowd_Safe CrowdSafeSound { get; private set; }
		public AudioScript_Crowd_ScoreRun CrowdScoreRunSound { get; private set; }
		public AudioScript_Crowd_Single CrowdSingleSound { get; private set; }
		public AudioScript_Crowd_StartGame CrowdStartGameSound { get; private set; }
		public AudioScript_Crowd_StealAttempt CrowdStealAttemptSound { get; private set; }
		public AudioScript_Crowd_StolenBase CrowdStolenBaseSound { get; private set; }
		public AudioScript_Crowd_StolenBaseHome CrowdStolenBaseHomeSound { get; private set; }
		public AudioScript_Crowd_Strike CrowdStrikeSound { get; private set; }
		public AudioScript_Crowd_Strikeout CrowdStrikeOutSound { get; private set; }
		public AudioScript_Crowd_SwingContactFastGroundBall CrowdSwingContactFastGroundBallSound { get; private set; }
		public AudioScript_Crowd_SwingContactFlyBall CrowdSwingContactFlyBallSound { get; private set; }
		public AudioScript_Crowd_SwingContactLineDrive CrowdSwingContactLineDriveSound { get; private set; }
		public AudioScript_Crowd_SwingContactPopUp CrowdSwingContactPopUpSound { get; private set; }
		public AudioScript_Crowd_SwingContactSlowGroundBall CrowdSwingContactSlowGroundBallSound { get; private set; }
		public AudioScript_Crowd_Third_Out CrowdThirdOutSound { get; private set; }
		public AudioScript_Crowd_Triple CrowdTripleSound { get; private set; }
		public AudioScript_Crowd_TriplePlay CrowdTriplePlaySound { get; private set; }
		public AudioScript_Crowd_Walk CrowdWalkSound { get; private set; }
		#endregion

		#region Gameplay
		public AudioScript_Gameplay_BallBounceFence GameplayBallBounceFence { get; private set; }
		public AudioScript_Gameplay_BallBounceGround GameplayBallBounceGround { get; private set; }
		public AudioScript_Gameplay_BatterBunt GameplayBatterBuntSound { get; private set; }
		public AudioScript_Gameplay_BatterSwingFastGround GameplayBatterSwingFastGroundSound { get; private set; }
		public AudioScript_Gameplay_BatterSwingFly GameplayBatterSwingFlySound { get; private set; }
		public AudioScript_Gameplay_BatterSwingHit GameplayBatterSwingHitSound { get; private set; }
		public AudioScript_Gameplay_BatterSwingSlowGround GameplayBatterSwingSlowGroundSound { get; private set; }
		public AudioScript_Gameplay_CatcherCatch GameplayCatcherCatchSound { get; private set; }
		public AudioScript_Gameplay_FielderCatch GameplayFielderCatchSound { get; private set; }
		public AudioScript_Gameplay_FielderThrow GameplayFielderThrowSound { get; private set; }
		public AudioScript_Gameplay_FlyBall GameplayFlyBall { get; private set; }
		public AudioScript_Gameplay_PitcherThrow GameplayPitcherThrowSound { get; private set; }
		#endregion

		#region Music
		public AudioScript_Music_Game_Intro MusicGameIntro { get; private set; }
		public AudioScript_Music_Game_Outro_Win MusicGameOutroWin { get; private set; }
		public AudioScript_Music_Half_Innings MusicHalfInnings { get; private set; }
		public AudioScript_Music_Home_Run MusicHomeRun { get; private set; }
		public AudioScript_Music_Menus MusicMenus { get; private set; }
		public AudioScript_Music_Theme MusicTheme { get; private set; }
		#endregion

		#region UI
		public AudioScript_Sfx_Ui_Error Error { get; private set; }
		public AudioScript_Sfx_Ui_ScoreUpdate ScoreUpdate { get; private set; }
		public AudioScript_UI_AchievementReached UiAchievementReachedSound { get; private set; }
		public AudioScript_UI_Back UiBackSound { get; private set; }
		public AudioScript_UI_Error UiErrorSound { get; private set; }
		public AudioScript_UI_Highlight UiHighlightSound { get; private set; }
		public AudioScript_UI_Select UiSelectSound { get; private set; }
		#endregion

		#region VO
		public AudioScript_VO_UmpirePlayBall VoUmpirePlayBallSound { get; private set; }
		public AudioScript_VO_UmpireStrikeout VoUmpireStrikeoutSound { get; private set; }
		public AudioScript_VO_UmpireWalk VoUmpireWalkSound { get; private set; }
		#endregion

		/// <summary>
		/// GetComponentInChildren searches this object and its children and gives the first active
		/// component of the type, or null; a second component of the same type is never exposed.
		/// </summary>
		protected override void Init()
		{
			CrowdBallSound = GetComponentInChildren<AudioScript_Crowd_Ball>();
			CrowdBuntSound = GetComponentInChildren<AudioScript_Crowd_Bunt>();
			CrowdCatchSuccessSound = GetComponentInChildren<AudioScript_Crowd_CatchSuccess>();
			CrowdCatchSuccessSpecialSound = GetComponentInChildren<AudioScript_Crowd_CatchSuccessSpecial>();
			CrowdCaughtStealingSound = GetComponentInChildren<AudioScript_Crowd_CaughtStealing>();
			CrowdDefaultLowSound = GetComponentInChildren<AudioScript_Crowd_DefaultLow>();
			CrowdDefaultMediumSound = GetComponentInChildren<AudioScript_Crowd_DefaultMedium>();
			CrowdDefaultStrongSound = GetComponentInChildren<AudioScript_Crowd_DefaultStrong>();
			CrowdDoubleSound = GetComponentInChildren<AudioScript_Crowd_Double>();
			CrowdDoublePlaySound = GetComponentInChildren<AudioScript_Crowd_DoublePlay>();
			CrowdErrorSound = GetComponentInChildren<AudioScript_Crowd_Error>();
			CrowdFoulBallSound = GetComponentInChildren<AudioScript_Crowd_FoulBall>();
			CrowdFoulBunt2StrikeOutSound = GetComponentInChildren<AudioScript_Crowd_FoulBunt2Strikes>();
			CrowdGrandSlamSound = GetComponentInChildren<AudioScript_Crowd_GrandSlam>();
			CrowdGroundRuleDoubleSound = GetComponentInChildren<AudioScript_Crowd_GroundRuleDouble>();
			CrowdHitByPitchSound = GetComponentInChildren<AudioScript_Crowd_HitByPitch>();
			CrowdHomeRunSound = GetComponentInChildren<AudioScript_Crowd_HomeRun>();
			CrowdHomeRunInsideParkSound = GetComponentInChildren<AudioScript_Crowd_HomeRun_InsidePark>();
			CrowdOutSound = GetComponentInChildren<AudioScript_Crowd_Out>();
			CrowdPickoffAttemptSound = GetComponentInChildren<AudioScript_Crowd_PickoffAttempt>();
			CrowdSafeSound = GetComponentInChildren<AudioScript_Crowd_Safe>();
			CrowdScoreRunSound = GetComponentInChildren<AudioScript_Crowd_ScoreRun>();
			CrowdSingleSound = GetComponentInChildren<AudioScript_Crowd_Single>();
			CrowdStartGameSound = GetComponentInChildren<AudioScript_Crowd_StartGame>();
			CrowdStealAttemptSound = GetComponentInChildren<AudioScript_Crowd_StealAttempt>();
			CrowdStolenBaseSound = GetComponentInChildren<AudioScript_Crowd_StolenBase>();
			CrowdStolenBaseHomeSound = GetComponentInChildren<AudioScript_Crowd_StolenBaseHome>();
			CrowdStrikeSound = GetComponentInChildren<AudioScript_Crowd_Strike>();
			CrowdStrikeOutSound = GetComponentInChildren<AudioScript_Crowd_Strikeout>();
			CrowdSwingContactFastGroundBallSound = GetComponentInChildren<AudioScript_Crowd_SwingContactFastGroundBall>();
			CrowdSwingContactFlyBallSound = GetComponentInChildren<AudioScript_Crowd_SwingContactFlyBall>();
			CrowdSwingContactLineDriveSound = GetComponentInChildren<AudioScript_Crowd_SwingContactLineDrive>();
			CrowdSwingContactPopUpSound = GetComponentInChildren<AudioScript_Crowd_SwingContactPopUp>();
			CrowdSwingContactSlowGroundBallSound = GetComponentInChildren<AudioScript_Crowd_SwingContactSlowGroundBall>();
			CrowdThirdOutSound = GetComponentInChildren<AudioScript_Crowd_Third_Out>();
			CrowdTripleSound = GetComponentInChildren<AudioScript_Crowd_Triple>();
			CrowdTriplePlaySound = GetComponentInChildren<AudioScript_Crowd_TriplePlay>();
			CrowdWalkSound = GetComponentInChildren<AudioScript_Crowd_Walk>();

			GameplayBallBounceFence = GetComponentInChildren<AudioScript_Gameplay_BallBounceFence>();
			GameplayBallBounceGround = GetComponentInChildren<AudioScript_Gameplay_BallBounceGround>();
			GameplayBatterBuntSound = GetComponentInChildren<AudioScript_Gameplay_BatterBunt>();
			GameplayBatterSwingFastGroundSound = GetComponentInChildren<AudioScript_Gameplay_BatterSwingFastGround>();
			GameplayBatterSwingFlySound = GetComponentInChildren<AudioScript_Gameplay_BatterSwingFly>();
			GameplayBatterSwingHitSound = GetComponentInChildren<AudioScript_Gameplay_BatterSwingHit>();
			GameplayBatterSwingSlowGroundSound = GetComponentInChildren<AudioScript_Gameplay_BatterSwingSlowGround>();
			GameplayCatcherCatchSound = GetComponentInChildren<AudioScript_Gameplay_CatcherCatch>();
			GameplayFielderCatchSound = GetComponentInChildren<AudioScript_Gameplay_FielderCatch>();
			GameplayFielderThrowSound = GetComponentInChildren<AudioScript_Gameplay_FielderThrow>();
			GameplayFlyBall = GetComponentInChildren<AudioScript_Gameplay_FlyBall>();
			GameplayPitcherThrowSound = GetComponentInChildren<AudioScript_Gameplay_PitcherThrow>();

			MusicGameIntro = GetComponentInChildren<AudioScript_Music_Game_Intro>();
			MusicGameOutroWin = GetComponentInChildren<AudioScript_Music_Game_Outro_Win>();
			MusicHalfInnings = GetComponentInChildren<AudioScript_Music_Half_Innings>();
			MusicHomeRun = GetComponentInChildren<AudioScript_Music_Home_Run>();
			MusicMenus = GetComponentInChildren<AudioScript_Music_Menus>();
			MusicTheme = GetComponentInChildren<AudioScript_Music_Theme>();

			// Error and UiErrorSound are separate script types, each looked up on its own.
			Error = GetComponentInChildren<AudioScript_Sfx_Ui_Error>();
			ScoreUpdate = GetComponentInChildren<AudioScript_Sfx_Ui_ScoreUpdate>();
			UiAchievementReachedSound = GetComponentInChildren<AudioScript_UI_AchievementReached>();
			UiBackSound = GetComponentInChildren<AudioScript_UI_Back>();
			UiErrorSound = GetComponentInChildren<AudioScript_UI_Error>();
			UiHighlightSound = GetComponentInChildren<AudioScript_UI_Highlight>();
			UiSelectSound = GetComponentInChildren<AudioScript_UI_Select>();

			VoUmpirePlayBallSound = GetComponentInChildren<AudioScript_VO_UmpirePlayBall>();
			VoUmpireStrikeoutSound = GetComponentInChildren<AudioScript_VO_UmpireStrikeout>();
			VoUmpireWalkSound = GetComponentInChildren<AudioScript_VO_UmpireWalk>();
		}

		#region Sounds
		public AudioObject PlayAudioScript( string aAudioID, string aScriptName )
		{
			DebugAudio( aScriptName, "plays " + aAudioID );
			// Plays by ID without a parent transform; the returned object goes back to the calling
			// script.
			return AudioController.Play( aAudioID );
		}

		public AudioObject Play3DAudioScript( string aAudioID, string aScriptName, Transform aParent )
		{
			// Same as the volume overload at full volume 1.
			return Play3DAudioScript( aAudioID, aScriptName, aParent, 1f );
		}

		public AudioObject Play3DAudioScript( string aAudioID, string aScriptName, Transform aParent, float aVolume )
		{
			// aParent.name is read for the log even when logging is off, so aParent must not be
			// null.
			DebugAudio( aScriptName, "plays " + aAudioID + " on " + aParent.name + " at volume " + aVolume );
			// Passes the parent transform and the volume on to the audio toolkit.
			return AudioController.Play( aAudioID, aParent, aVolume );
		}

		public AudioIds PlayCrowdScript( bool aIsPositiveReaction, string aAudioIDPositive, string aAudioIDNegative, string aScriptName )
		{
			// Picks the positive or negative reaction ID: true with IDs A and B plays A.
			string audioID = aIsPositiveReaction ? aAudioIDPositive : aAudioIDNegative;

			DebugAudio( aScriptName, "plays " + ( aIsPositiveReaction ? "positive " : "negative " ) + audioID );
			AudioObject audioObject = AudioController.Play( audioID );

			// Null when the toolkit played nothing, so a non-null result always holds both the
			// chosen ID and the object to stop later with StopDelayedAudioScript.
			return audioObject != null ? new AudioIds( audioID, audioObject ) : null;
		}

		public void StopAudioScript( string aAudioID, string aScriptName )
		{
			DebugAudio( aScriptName, "stops " + aAudioID );
			// Stops by ID, unlike StopDelayedAudioScript, which stops the one object a crowd
			// reaction started.
			AudioController.Stop( aAudioID );
		}

		public void StopAudioScript( string aAudioID, string aScriptName, float aFadeOut )
		{
			DebugAudio( aScriptName, "stops " + aAudioID + " fading out in " + aFadeOut );
			AudioController.Stop( aAudioID, aFadeOut );
		}

		// Stops what a crowd reaction started, if it still plays.
		public void StopDelayedAudioScript( AudioIds aAudioIds, string aScriptName )
		{
			// Logs even when there is no object left to stop.
			DebugAudio( aScriptName, "stops " + aAudioIds.AudioID );
			if( aAudioIds.AudioObject != null )
			{
				aAudioIds.AudioObject.Stop( );
			}
		}

		public bool IsAudioPlaying( string aAudioID )
		{
			return AudioController.IsPlaying( aAudioID );
		}
		#endregion

		#region Music
		public AudioObject PlayMusicScript( string aAudioID, string aScriptName )
		{
			DebugAudio( aScriptName, "plays music " + aAudioID );
			// Kept so IsMusicPlaying and StopMusicScript(string, float) can tell which track was
			// started last.
			_currentMusic = AudioController.PlayMusic( aAudioID );
			return _currentMusic;
		}

		// Stops the music playing now, whatever it is.
		public void StopMusicScript( float aFadeOut )
		{
			DebugAudio( "AudioScripts", "stops the music fading out in " + aFadeOut );
			AudioController.StopMusic( aFadeOut );
			// Cleared at once, so IsMusicPlaying returns false even while the old track fades out.
			_currentMusic = null;
		}

		// Stops the music only if it is this one.
		public void StopMusicScript( string aAudioID, float aFadeOut )
		{
			// Example: with the menu music current and playing, stopping the theme ID does
			// nothing, while stopping the menu ID fades out the menu music.
			if( IsMusicPlaying( aAudioID ) )
			{
				StopMusicScript( aFadeOut );
			}
		}

		public bool IsMusicPlaying( string aAudioID )
		{
			// True only for the track from the last PlayMusicScript, while its ID matches and the
			// object reports it still plays.
			return _currentMusic != null && _currentMusic.audioID == aAudioID && _currentMusic.IsPlaying( );
		}
		#endregion

		#region Volumes
		public void SetCategoryVolume( VolumeCategory aCategory, float aVolume )
		{
			// Stored first, because SetCrowdAttenuation below reads the SFX entry.
			_categoryVolumes[(int)aCategory] = aVolume;

			string[] categories = GetCategories( aCategory );
			// Null for an unset inspector list or an unknown category; then only the stored volume
			// changes.
			if( categories != null )
			{
				foreach( string category in categories )
				{
					AudioController.SetCategoryVolume( category, aVolume );
				}
			}

			// Applied after the loop has set every effects category to the plain volume. If the
			// crowd categories are among _sfxCategories, doing it first would be overwritten, and
			// the paused crowd would not be lowered.
			if( aCategory == VolumeCategory.SFX )
			{
				SetCrowdAttenuation( );
			}
		}

		// The crowd plays at the effects volume, lowered while the player has the game paused.
		public void SetCrowdAttenuation( )
		{
			float volume = _categoryVolumes[(int)VolumeCategory.SFX];
			// IsValid is checked first, so without a simulation manager the crowd plays at the
			// full effects volume. The pause state is read only when this runs, so a pause change
			// shows only after the next call.
			if( ManagerSingleton<SimulationManager>.IsValid( ) && ManagerSingleton<SimulationManager>.Instance.IsPausedFromUser )
			{
				volume *= _crowdPauseAttenuation;
			}

			// Null when the inspector list is unset; then nothing changes.
			if( _crowdCategories != null )
			{
				foreach( string category in _crowdCategories )
				{
					AudioController.SetCategoryVolume( category, volume );
				}
			}
		}

		string[] GetCategories( VolumeCategory aCategory )
		{
			switch( aCategory )
			{
				case VolumeCategory.Music:
					return _musicCategories;
				case VolumeCategory.SFX:
					return _sfxCategories;
				case VolumeCategory.VO:
					return _voCategories;
			}
			// Reached only for a value outside the enum, such as a cast int.
			return null;
		}
		#endregion

		void DebugAudio( string aScriptName, string aLog )
		{
			// Only gates the log line; callers have already built the message string before this
			// check.
			if( _debugAudio )
			{
				UnityEngine.Debug.Log( "AUDIO " + aScriptName + " : " + aLog );
			}
		}
	}
}
