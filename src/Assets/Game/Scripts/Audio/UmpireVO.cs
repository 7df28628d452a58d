/*
 * Plays umpire voice lines for strikeouts and walks from BallGameModel events. Awake subscribes
 * the two handlers and Dispose removes them, and only those two outcomes are voiced.
 */
using UnityEngine;
using System;

namespace Game
{
	public class UmpireVO : MonoBehaviour, IDisposable
	{
		BallGameModel _model { get { return ManagerSingleton<BallGameModel>.Instance; } }

		public void Awake()
		{
			_model.OnOut += OnOut;
			_model.OnOffenseEvent += OnOffenseEvent;
		}
		
		public void Dispose()
		{
			_model.OnOut -= OnOut;
			_model.OnOffenseEvent -= OnOffenseEvent;
		}

		void OnOut(Runner runner, eOutType outType, int playOutCount)
		{
			if (outType == eOutType.StrikeOut)
			{
				ManagerSingleton<AudioScripts>.Instance.VoUmpireStrikeoutSound.Play();
			}
		}

		void OnOffenseEvent(eOffenseEvent offenseEvent, Runner runner, uint runnersOnBase)
		{
			if (offenseEvent == eOffenseEvent.Walk)
			{
				ManagerSingleton<AudioScripts>.Instance.VoUmpireWalkSound.Play();
			}
		}
	}
}
