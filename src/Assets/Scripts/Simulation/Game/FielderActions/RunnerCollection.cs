using System;
using System.Collections.Generic;
using GameFramework;

namespace Game
{
	/// <summary>
	/// The runners of the offense, in the order they came to bat: the lead runner first, the batter last.
	/// </summary>
	public class RunnerCollection : IDisposable, System.Collections.IEnumerable
	{
		public delegate void RunnerAdded(Runner runner);
		public delegate void RunnerRemoved(Runner runner);

		public event RunnerAdded OnRunnerAdded = delegate {};
		public event RunnerRemoved OnRunnerRemoved = delegate {};

		private IExecute _executor;
		private List<Runner> _runners = new List<Runner>();

		public RunnerCollection(IExecute executor)
		{
			_executor = executor;
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return _runners.GetEnumerator();
		}

		public ListExtension.Filter<Runner> ActiveRunners
		{
			get { return new ListExtension.Filter<Runner>(_runners, r => r.ActiveState == Runner.eActiveState.Active); }
		}

		public ListExtension.Filter<Runner> ActiveRunnersReverse
		{
			get { return new ListExtension.Filter<Runner>(_runners, r => r.ActiveState == Runner.eActiveState.Active, true); }
		}

		public ListExtension.Filter<Runner> InactiveRunners
		{
			get { return new ListExtension.Filter<Runner>(_runners, r => r.ActiveState == Runner.eActiveState.Inactive); }
		}

		public ListExtension.Filter<Runner> BattedInRunners
		{
			get { return new ListExtension.Filter<Runner>(_runners, r => r.ActiveState == Runner.eActiveState.BattedIn); }
		}

		public ListExtension.Filter<Runner> RetiredRunners
		{
			get { return new ListExtension.Filter<Runner>(_runners, r => r.ActiveState == Runner.eActiveState.Retired); }
		}

		public void AddRunner(Runner runner)
		{
			runner.Init(_executor);
			_runners.Add(runner);
			OnRunnerAdded(runner);
		}

		public void RemoveRunner(Runner runner)
		{
			if (_runners.Remove(runner))
			{
				OnRunnerRemoved(runner);
				runner.Dispose();
			}
		}

		/// <summary>
		/// The active runner ahead of the given runner on the base path.
		/// </summary>
		public Runner GetNextActiveRunner(Runner runner)
		{
			Runner nextRunner = null;
			foreach (Runner activeRunner in ActiveRunners)
			{
				if (activeRunner == runner)
				{
					break;
				}
				nextRunner = activeRunner;
			}
			return nextRunner;
		}

		/// <summary>
		/// The active runner behind the given runner on the base path.
		/// </summary>
		public Runner GetPreviousActiveRunner(Runner runner)
		{
			Runner previousRunner = null;
			foreach (Runner activeRunner in ActiveRunnersReverse)
			{
				if (activeRunner == runner)
				{
					break;
				}
				previousRunner = activeRunner;
			}
			return previousRunner;
		}

		/// <summary>
		/// Orders runners from the one that started at the furthest base to the batter.
		/// </summary>
		public int CompareStartBase(Runner runner1, Runner runner2)
		{
			return GetBaseProgression(runner2.StartBase).CompareTo(GetBaseProgression(runner1.StartBase));
		}

		private static int GetBaseProgression(Base startBase)
		{
			// Home plate is where a runner starts: first base is one base ahead of it, third base three.
			return ((int)startBase.BaseType + 1) % (int)eBaseType.ke_Count;
		}

		public void Dispose()
		{
			foreach (Runner runner in _runners)
			{
				OnRunnerRemoved(runner);
				runner.Dispose();
			}
			_runners = new List<Runner>();
		}
	}
}
