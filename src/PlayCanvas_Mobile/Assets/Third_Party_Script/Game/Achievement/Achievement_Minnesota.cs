/*
 * Sets up the shared shutout tracker to require two shutout games for Minnesota.
 */
using UnityEngine;

namespace Game
{
	public class Achievement_Minnesota : BaseShutOutAchievement
	{
		private const int _kShutOutCount = 2;

		public Achievement_Minnesota() : base(eTeam.Minnesota, _kShutOutCount)
		{
			
		}
	}
}
