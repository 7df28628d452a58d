/*
 * Sets up the shared shutout tracker to require two shutout games for Texas.
 */
using UnityEngine;

namespace Game
{
	public class Achievement_Texas : BaseShutOutAchievement
	{
		private const int _kShutOutCount = 2;
		
		public Achievement_Texas() : base(eTeam.Texas, _kShutOutCount)
		{
			
		}
	}
}
