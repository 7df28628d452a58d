/*
 * Lets subscribers hook pre-logic, logic and camera callbacks that take a delta time, and exposes
 * calls to pause, reset time and check registration counts.
 */
using System;

namespace Game
{
	public delegate void OnExecute(float deltaTime);
	public interface IExecute
	{
		event OnExecute OnPreLogic;
		event OnExecute OnLogic;
        event OnExecute OnCamera;

        event Action<bool, bool> OnPauseChanged;

		void SetPause(bool pause);
		void ResetTime();
        void ValidateRegistration(int maxRegistration);
	}
}
