/*
 * Drives crowd audio from game-model events and a per-tick loop. Awake finds the rally audio
 * category named by _categoryID and subscribes handlers to SimulationManager and BallGameModel.
 * Each logic tick, Execute switches the looping crowd bed between Low and Medium by runner count
 * and ramps the rally category's volume up toward the UI volume or down to zero. Event handlers
 * play one-shot crowd scripts. The flag they pass is true when the event favours the home side:
 * defensive outcomes pass IsHomeTeamPitching() and offensive ones pass its negation. Contact
 * reactions are kept until the next play reset so they can be stopped.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Game;

namespace Game
{
	public class CrowdVO : MonoBehaviour
	{
		/// <summary>
		/// Serves as the fade time when OnPlayReset unpauses the Crowd category, and as the rally
		/// fade rate in volume per second.
		/// </summary>
		const float				_kCrowdPauseFadeOutTime = 1;
		/// <summary>
		/// A safe call outside a steal gets a reaction only if the runner reached that base less
		/// than this many seconds earlier.
		/// </summary>
		const float				_kCrowdSafeReactionMaxDelay = 5.0f;
		
		/// <summary>
		/// Fade length used when a home run pauses the Crowd category. OnPlayReset undoes the
		/// pause.
		/// </summary>
		const float				_kAmbianceFadeOutLenght = 1.0f;
		
		/// <summary>
		/// A home run with at least this many runners on base plays the grand slam reaction.
		/// </summary>
		const int				_kRunnersOnBaseLoaded = 3;
		/// <summary>
		/// More active runners than this, meaning two or more, raise the crowd bed to Medium.
		/// </summary>
		const int				_kActiveRunnersOnBaseEmptied = 1;

		[SerializeField]
		string					_categoryID;

		enum CrowdNoiseLevel
		{
			None = 0,
			Low,
			Medium,
			Strong
		}

		[SerializeField]
		bool 					DebugCrowdAudio = false;

		/// <summary>
		/// Starts at Low, so Execute acts the first time the computed level is Medium.
		/// </summary>
		CrowdNoiseLevel			_currentCrowdNoiseLevel = CrowdNoiseLevel.Low;

		/// <summary>
		/// Contact reactions started since the last reset. The same script can be added twice, and
		/// OnPlayReset then calls Stop on it twice.
		/// </summary>
		List<AudioScript_Crowd_GenericContact>	_stopOnReset = new List<AudioScript_Crowd_GenericContact>();

		/// <summary>
		/// Array.Find returns null when no category has the name _categoryID. Execute reads this
		/// category's Volume every tick, so a matching category must exist.
		/// </summary>
		AudioCategory			_rallyCategory;

		bool					_rallyFadeIn = true;
		/// <summary>
		/// Holds a rate, not a duration. With a rate of 1 and a deltaTime of 0.02, the volume moves
		/// by 0.02 per tick, so a full 0-to-1 ramp takes about one second.
		/// </summary>
		float					_rallyFadeTime = _kCrowdPauseFadeOutTime;

		/// <summary>
		/// Fetches the singleton on every access instead of caching it.
		/// </summary>
		BallGameModel			_model { get { return ManagerSingleton<BallGameModel>.Instance; } }

		public void 	Awake()
		{
			_rallyCategory = Array.Find(SingletonMonoBehaviour<AudioController>.Instance.AudioCategories, x=>x.Name == _categoryID);
			
			ManagerSingleton<SimulationManager>.Instance.OnLogic += Execute;
			ManagerSingleton<SimulationManager>.Instance.OnPauseChanged += OnPauseChanged;

			_model.OnIntroStarted	+= OnIntroStarted;

			_model.OnBallCaught += OnBallCaught;
			_model.OnPitchResult += OnPitchResult;
			_model.OnBallDead += OnBallDead;
			_model.OnBallHit += OnBallHit;
			_model.OnOffenseEvent += OnOffenseEvent;
			_model.OnOut += OnOut;
			_model.OnPickOffIntent += OnPickOffIntent;
			_model.OnCatchFailed += OnBallCatchError;
			_model.OnStealAttempt += OnStealAttempt;
			_model.OnSafeCall += OnSafeCall;
			_model.OnRunScored	+= OnRunScored;
			_model.OnPlayReset	+= OnPlayReset;
			_model.OnHalfInningOver	+= OnHalfInningOver;
			_model.OnHalfInningChanged	+= OnHalfInningChanged;

			// Strike count changes are subscribed through an add method rather than an event, and
			// OnDestroy removes them the same way.
			_model.AddStrikeCountDelegate(OnStrikeCount);
		}

		void 			OnDestroy()
		{
			// Each block unsubscribes only when IsValid reports that singleton as still present.
			if (ManagerSingleton<BallGameModel>.IsValid())
			{	
				_model.OnIntroStarted	-= OnIntroStarted;

				_model.OnBallCaught -= OnBallCaught;
				_model.OnPitchResult -= OnPitchResult;
				_model.OnBallDead -= OnBallDead;
				_model.OnBallHit -= OnBallHit;
				_model.OnOffenseEvent -= OnOffenseEvent;
				_model.OnOut -= OnOut;
				_model.OnPickOffIntent -= OnPickOffIntent;
				_model.OnCatchFailed -= OnBallCatchError;
				_model.OnStealAttempt -= OnStealAttempt;
				_model.OnSafeCall -= OnSafeCall;
				_model.OnRunScored	-= OnRunScored;
				_model.OnPlayReset	-= OnPlayReset;
				_model.OnHalfInningOver	-= OnHalfInningOver;
				_model.OnHalfInningChanged	-= OnHalfInningChanged;

				_model.RemoveStrikeCountDelegate(OnStrikeCount);
			}

			if (ManagerSingleton<SimulationManager>.IsValid())
			{
				ManagerSingleton<SimulationManager>.Instance.OnLogic -= Execute;
				ManagerSingleton<SimulationManager>.Instance.OnPauseChanged -= OnPauseChanged;
			}
		}

		/// <summary>
		/// Called from SimulationManager.OnLogic with the tick length in seconds.
		/// </summary>
		public void Execute(float deltaTime)
		{
			CrowdNoiseLevel newCrowdNoiseLevel = ComputeCrowdNoiseLevel();

			// The bed sound changes only when the level changes, which avoids restarting the same
			// loop every tick.
			if (_currentCrowdNoiseLevel != newCrowdNoiseLevel)
			{
				PlayCrowdNoiseLevel(newCrowdNoiseLevel);
				_currentCrowdNoiseLevel = newCrowdNoiseLevel;
			}

			// Fade-in example with the UI volume at 0.8: a volume of 0.79 plus 1 × 0.02 gives
			// 0.81, which Min clamps to 0.8. The ramp then stops because the volume is no longer
			// below the target.
			if (_rallyFadeIn && _rallyCategory.Volume < AudioController.GetCategoryVolume("UI"))
			{
				_rallyCategory.Volume += _rallyFadeTime * deltaTime;
				_rallyCategory.Volume = Mathf.Min(AudioController.GetCategoryVolume("UI"), _rallyCategory.Volume);
			}
			else if(!_rallyFadeIn && _rallyCategory.Volume > 0)
			{
				_rallyCategory.Volume -= _rallyFadeTime * deltaTime;
				// Max stops the fade-out at zero, and the branch condition then ends it.
				_rallyCategory.Volume =  Mathf.Max(0, _rallyCategory.Volume);
			}
		}

		/// <summary>
		/// Both flags are ignored; any pause change recomputes the crowd attenuation.
		/// </summary>
		public void		OnPauseChanged(bool pause, bool comeFromPauseMenu)
		{
			ManagerSingleton<AudioScripts>.Instance.SetCrowdAttenuation();
		}



		// Crowd Noise levels management

		CrowdNoiseLevel ComputeCrowdNoiseLevel()
		{

			// With no runner collection the level stays Low.
			if (_model.RunnerCollection != null && _model.RunnerCollection.ActiveRunners.Count > _kActiveRunnersOnBaseEmptied)
			{
				return CrowdNoiseLevel.Medium;
			}

			return CrowdNoiseLevel.Low;
		}

		void StopCrowdNoiseLevel(CrowdNoiseLevel crowdNoiseLevel)
		{
			switch(crowdNoiseLevel) 
			{
				case CrowdNoiseLevel.Low :
					ManagerSingleton<AudioScripts>.Instance.CrowdDefaultLowSound.Stop();
					break;
				case CrowdNoiseLevel.Medium :
					ManagerSingleton<AudioScripts>.Instance.CrowdDefaultMediumSound.Stop();
					break;
				case CrowdNoiseLevel.Strong :
					ManagerSingleton<AudioScripts>.Instance.CrowdDefaultStrongSound.Stop();
					break;
			}
		}

		void PlayCrowdNoiseLevel(CrowdNoiseLevel crowdNoiseLevel)
		{
			// This relies on _currentCrowdNoiseLevel still holding the old level, because Execute
			// assigns the new one only after this call. Reversing that order would stop the wrong
			// loop.
			StopCrowdNoiseLevel(_currentCrowdNoiseLevel);

			switch(crowdNoiseLevel) 
			{
				case CrowdNoiseLevel.Low :
					DebugAudio("Crowd noise level changed to Low");
					ManagerSingleton<AudioScripts>.Instance.CrowdDefaultLowSound.Play();
					break;
				case CrowdNoiseLevel.Medium :
					DebugAudio("Crowd noise level changed to Medium");
					ManagerSingleton<AudioScripts>.Instance.CrowdDefaultMediumSound.Play();
					break;
				case CrowdNoiseLevel.Strong :
					DebugAudio("Crowd noise level changed to Strong");
					ManagerSingleton<AudioScripts>.Instance.CrowdDefaultStrongSound.Play();
					break;
			}
		}

		

		// Events listener

		void 	OnIntroStarted()
		{
			ManagerSingleton<AudioScripts>.Instance.CrowdStartGameSound.Play();
		}

		/// <summary>
		/// Only running, jumping and diving catches get a reaction; other catch types are silent.
		/// </summary>
		void OnBallCaught(Fielder fielder, CatchInfo catchInfo)
		{
			// Handle errors in OnBallCatchError
			if (catchInfo.CatchType == eCatchType.Running )
			{
				DebugAudio("Ball caught running");
				ManagerSingleton<AudioScripts>.Instance.CrowdCatchSuccessSound.Play(_model.IsHomeTeamPitching());
			}
			else if (catchInfo.CatchType == eCatchType.Jumping || catchInfo.CatchType == eCatchType.Diving )
			{
				DebugAudio("Ball caught Jumping/Diving");
				ManagerSingleton<AudioScripts>.Instance.CrowdCatchSuccessSpecialSound.Play(_model.IsHomeTeamPitching());
			}
		}

		void OnBallHit(eHitType hitType)
		{
			DebugAudio("Ball Hit "+hitType.ToString());

			AudioScript_Crowd_GenericContact _audioScript = null;
			
			// Foul trajectories leave _audioScript null, so a foul contact gets no contact
			// reaction and nothing is tracked.
			bool ballInFair = !ManagerSingleton<BallGameModel>.Instance.Baseball.TrajectoryIsConsiderFoul();

			if (ballInFair)
			{
				// A hit type not listed here also leaves the script null.
				switch(hitType) 
				{
					case eHitType.Bunt :
						_audioScript = ManagerSingleton<AudioScripts>.Instance.CrowdBuntSound;
						break;
					case eHitType.LineDrive :
						_audioScript = ManagerSingleton<AudioScripts>.Instance.CrowdSwingContactLineDriveSound;
						break;
					case eHitType.PopUp :
						_audioScript = ManagerSingleton<AudioScripts>.Instance.CrowdSwingContactPopUpSound;
						break;
					case eHitType.SlowGroundBall :
						_audioScript = ManagerSingleton<AudioScripts>.Instance.CrowdSwingContactSlowGroundBallSound;
						break;
					case eHitType.FlyBall :
						_audioScript = ManagerSingleton<AudioScripts>.Instance.CrowdSwingContactFlyBallSound;
						break;
					case eHitType.FastGroundBall :
						_audioScript = ManagerSingleton<AudioScripts>.Instance.CrowdSwingContactFastGroundBallSound;
						break;
				}				
			}

			if (_audioScript != null)
			{
				_audioScript.Play(!_model.IsHomeTeamPitching());
				// Tracked so the next play reset, or the end of the half inning, can cut the
				// reaction short.
				_stopOnReset.Add(_audioScript);
			}
		}

		/// <summary>
		/// A foul gives the foul reaction when the strike change is None or Strike. Every other
		/// change is ignored.
		/// </summary>
		void OnStrikeCount(eStrikeCountChange change, bool foul, PitchData pitchData)
		{
			switch(change)
			{
				case eStrikeCountChange.None:
				case eStrikeCountChange.Strike:
					if( foul )
					{
						ManagerSingleton<AudioScripts>.Instance.CrowdFoulBallSound.Play(_model.IsHomeTeamPitching());
					}
					break;
			}
		}

		void OnPitchResult(PlayResult result)
		{
			switch (result)
			{
				case PlayResult.Foul:
					ManagerSingleton<AudioScripts>.Instance.CrowdFoulBallSound.Play(_model.IsHomeTeamPitching());
					break;

				case PlayResult.Ball:

					// A count up to 3 plays the ball reaction; any higher count, such as 4, plays
					// the walk reaction.
					if (_model.CurrentAtBat.Balls <= 3)
					{
						DebugAudio("Pitch Caught resulting to : Ball");
						ManagerSingleton<AudioScripts>.Instance.CrowdBallSound.Play(!_model.IsHomeTeamPitching());
					}
					else
					{
						DebugAudio("Pitch Caught resulting to : Walk");
						ManagerSingleton<AudioScripts>.Instance.CrowdWalkSound.Play(!_model.IsHomeTeamPitching());
					}
					break;

				case PlayResult.Strike:
					// Strikes up to 2 play the strike reaction. A higher count plays a strikeout,
					// and the bunt variant is used when WasBallBunted is set.
					if (_model.CurrentAtBat.Strikes <= 2)
					{
						DebugAudio("Pitch Caught resulting to : Strike");
						ManagerSingleton<AudioScripts>.Instance.CrowdStrikeSound.Play(_model.IsHomeTeamPitching());
					}
					else
					{
						if(_model.WasBallBunted)
						{
							DebugAudio("Pitch Caught resulting to : Strike out while bunting");
							ManagerSingleton<AudioScripts>.Instance.CrowdFoulBunt2StrikeOutSound.Play(_model.IsHomeTeamPitching());

						}
						else 
						{
							DebugAudio("Pitch Caught resulting to : Strike out while bunting");
							ManagerSingleton<AudioScripts>.Instance.CrowdStrikeOutSound.Play(_model.IsHomeTeamPitching());
						}
						
					}

					break;
			}
		}

		void OnBallDead(eDeadBallType type)
		{
			// Every other dead-ball type is ignored.
			if (type == eDeadBallType.HitByPitch)
			{
				DebugAudio("Ball Dead resulting to : Hit by Pitch");
				ManagerSingleton<AudioScripts>.Instance.CrowdHitByPitchSound.Play(_model.IsHomeTeamPitching());
			}
		}

		void OnOffenseEvent(eOffenseEvent offenseEvent, Runner runner, uint runnersOnBase)
		{
			switch (offenseEvent)
			{
				case eOffenseEvent.Single :
					DebugAudio("Offense Event : Single");
					ManagerSingleton<AudioScripts>.Instance.CrowdSingleSound.Play(!_model.IsHomeTeamPitching());
					break;
				case eOffenseEvent.Double :
					DebugAudio("Offense Event : Double");
					ManagerSingleton<AudioScripts>.Instance.CrowdDoubleSound.Play(!_model.IsHomeTeamPitching());
					break;
				case eOffenseEvent.Triple :
					DebugAudio("Offense Event : Triple");
					ManagerSingleton<AudioScripts>.Instance.CrowdTripleSound.Play(!_model.IsHomeTeamPitching());
					break;
				case eOffenseEvent.GroundRuleDouble :
					DebugAudio("Offense Event : Ground Rule Double");
					ManagerSingleton<AudioScripts>.Instance.CrowdGroundRuleDoubleSound.Play(!_model.IsHomeTeamPitching());
					break;

				// The Crowd category is paused for every home run, and OnPlayReset unpauses it. A
				// live ball means an inside-the-park home run; otherwise the runner count chooses
				// between grand slam and a regular home run.
				case eOffenseEvent.HomeRun:
					AudioController.PauseCategory("Crowd", _kAmbianceFadeOutLenght);
					if (!ManagerSingleton<BallGameModel>.Instance.IsBallDead)
					{
						DebugAudio("Offense Event : Home Run - Inside park");
						ManagerSingleton<AudioScripts>.Instance.CrowdHomeRunInsideParkSound.Play(!_model.IsHomeTeamPitching());
					}
					else 
					{
						if(runnersOnBase >= _kRunnersOnBaseLoaded)
						{
							DebugAudio("Offense Event : Grand Slam");
							ManagerSingleton<AudioScripts>.Instance.CrowdGrandSlamSound.Play(!_model.IsHomeTeamPitching());
						}
						else
						{
							DebugAudio("Offense Event : Home Run");
							ManagerSingleton<AudioScripts>.Instance.CrowdHomeRunSound.Play(!_model.IsHomeTeamPitching());
						}
					}
					break;
			}
		}

		void OnOut(Runner runner, eOutType outType, int playOutCount)
		{
			// Strikeouts skip the per-play reactions here; OnPitchResult already plays the
			// strikeout reaction.
			if (outType != eOutType.StrikeOut)
			{
				if (_model.StealAttemptOngoing)
				{
					// caught between 1st 2nd 3rd and home
					DebugAudio("Out on Strike Out");
					ManagerSingleton<AudioScripts>.Instance.CrowdCaughtStealingSound.Play(_model.IsHomeTeamPitching());
				}
				else
				{
					// Out counts other than 1 to 3 play nothing.
					switch (playOutCount)
					{
							case 1:
								DebugAudio("Out : Single Play");
								ManagerSingleton<AudioScripts>.Instance.CrowdOutSound.Play(_model.IsHomeTeamPitching());
								break;
							
							case 2:
								DebugAudio("Out : Double Play");
								ManagerSingleton<AudioScripts>.Instance.CrowdDoublePlaySound.Play(_model.IsHomeTeamPitching());
								break;
							
							case 3:
								DebugAudio("Out : Triple Play");
								ManagerSingleton<AudioScripts>.Instance.CrowdTriplePlaySound.Play(_model.IsHomeTeamPitching());
								break;
							
							default:
								break;
					}
				}
				
			}	

			// Plays in addition to any reaction above, so a double play that ends the half inning
			// plays both sounds.
			if (_model.Outs == 3)
			{
				DebugAudio("Third Out");
				ManagerSingleton<AudioScripts>.Instance.CrowdThirdOutSound.Play(_model.IsHomeTeamPitching());
			}
		}

		void OnPickOffIntent()
		{
			DebugAudio("PickOff Attempt");
			ManagerSingleton<AudioScripts>.Instance.CrowdPickoffAttemptSound.Play(_model.IsHomeTeamPitching());
		}

		void OnBallCatchError(Fielder fielder)
		{
			DebugAudio("Catch Error");
			ManagerSingleton<AudioScripts>.Instance.CrowdErrorSound.Play(!_model.IsHomeTeamPitching());
		}
		void OnStealAttempt(eBaseType theBase, Runner runner)
		{
			DebugAudio("Steal Attempt");
			// No reaction flag is passed; the steal-attempt reaction is the same for both sides.
			ManagerSingleton<AudioScripts>.Instance.CrowdStealAttemptSound.Play();
		}

		void OnSafeCall(Runner runner, eBaseType baseType)
		{
			if (_model.StealAttemptOngoing)
			{
				if (baseType == eBaseType.ke_HomePlate)
				{
					DebugAudio("Safe on steal of home plate");
					ManagerSingleton<AudioScripts>.Instance.CrowdStolenBaseHomeSound.Play(!_model.IsHomeTeamPitching());
				}
				else
				{
					DebugAudio("Safe on steal of "+baseType.ToString());
					ManagerSingleton<AudioScripts>.Instance.CrowdStolenBaseSound.Play(!_model.IsHomeTeamPitching());
				}
			}
			else if(baseType != eBaseType.ke_HomePlate && ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime - runner.CurrentBaseReachedTime < _kCrowdSafeReactionMaxDelay)
			{
				DebugAudio("Safe on "+baseType.ToString());
				ManagerSingleton<AudioScripts>.Instance.CrowdSafeSound.Play(!_model.IsHomeTeamPitching());
			}
		}


		void	OnHalfInningChanged()
		{
			// Restarts the rally fade-in that OnHalfInningOver turned off.
			_rallyFadeIn = true;
		}

		void	OnHalfInningOver()
		{
			// Starts the rally fade-out and runs the same cleanup as a play reset.
			_rallyFadeIn = false;
			OnPlayReset(false, false);
		}

		void	OnPlayReset(bool newHalfInning, bool newBatter)
		{
			// Undoes the pause that a home run may have set; both parameters are ignored.
			AudioController.UnpauseCategory("Crowd", _kCrowdPauseFadeOutTime);
			
			foreach(AudioScript_Crowd_GenericContact _AS in _stopOnReset)
				_AS.Stop();
			
			// Clearing after the loop leaves tracking empty for the next play.
			_stopOnReset.Clear();
		}

		void OnRunScored(int quantity)
		{
			// A quantity of zero or less plays nothing.
			if (quantity > 0)
			{
				DebugAudio("Run Scored "+quantity);
				ManagerSingleton<AudioScripts>.Instance.CrowdScoreRunSound.Play(!_model.IsHomeTeamPitching());
			}
		}

		void DebugAudio(string log)
		{
			// Logs only when DebugCrowdAudio is ticked in the Inspector.
			if (DebugCrowdAudio) 
			{
				UnityEngine.Debug.Log("AUDIO CROWD : "+log);
			}
		}
	}
}
