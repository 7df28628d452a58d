/*
 * Plays one-shot gameplay sound effects for ball events from BallGameModel: catcher and fielder
 * catches, pitches, fielder throws and batted balls. Awake subscribes the five handlers and
 * Dispose removes them. Dispose is the only place they are removed, so its caller decides when
 * this stops reacting.
 */
using UnityEngine;
using System;

namespace Game
{
	public class GameplaySound : MonoBehaviour, IDisposable
	{
		BallGameModel _model { get { return ManagerSingleton<BallGameModel>.Instance; } }

		public void Awake()
		{
			_model.OnBallCaught += OnBallCaught;
			_model.OnPitchCaught += OnPitchCaught;
			_model.OnBallHit += OnBallHit;
			_model.AddOnBallPitched(OnBallPitched);
			_model.AddOnBallThrown(OnBallThrown);
		}

		public void Dispose()
		{
			_model.OnBallCaught -= OnBallCaught;
			_model.OnPitchCaught -= OnPitchCaught;
			_model.OnBallHit -= OnBallHit;
			_model.RemoveOnBallPitched(OnBallPitched);
			_model.RemoveOnBallThrown(OnBallThrown);
		}

		void OnPitchCaught()
		{

			ManagerSingleton<AudioScripts>.Instance.GameplayCatcherCatchSound.Play();
		}

		void OnBallCaught(Fielder fielder, CatchInfo catchInfo)
		{

			ManagerSingleton<AudioScripts>.Instance.GameplayFielderCatchSound.Play();
		}

		void OnBallHit(eHitType hitType)
		{
			// Slow and fast grounders, fly balls and bunts have their own sounds. Line drives,
			// pop-ups and any other type fall back to the generic swing-hit sound.
			switch(hitType)
			{
				case eHitType.SlowGroundBall:
					ManagerSingleton<AudioScripts>.Instance.GameplayBatterSwingSlowGroundSound.Play();
					break;
				case eHitType.FastGroundBall:
					ManagerSingleton<AudioScripts>.Instance.GameplayBatterSwingFastGroundSound.Play();
					break;
				case eHitType.FlyBall:
					ManagerSingleton<AudioScripts>.Instance.GameplayBatterSwingFlySound.Play();
					break;
				case eHitType.Bunt:
					ManagerSingleton<AudioScripts>.Instance.GameplayBatterBuntSound.Play();
					break;
				default:
					ManagerSingleton<AudioScripts>.Instance.GameplayBatterSwingHitSound.Play();
					break;
			}
		}

		void OnBallPitched()
		{

			ManagerSingleton<AudioScripts>.Instance.GameplayPitcherThrowSound.Play();
		}

		void OnBallThrown()
		{

			ManagerSingleton<AudioScripts>.Instance.GameplayFielderThrowSound.Play();
		}
	}
}
