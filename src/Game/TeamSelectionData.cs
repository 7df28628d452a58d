using GameFramework;

namespace Game
{
	// -----------------------------------------------------------------------
	// <summary>
	// The choice of a playing user on the team selection screens: the device that plays it, the team it picked and
	// the index of the uniform it picked in the team's uniforms.
	// </summary>
	// -----------------------------------------------------------------------
	public class TeamSelectionData
	{
		public TeamSelectionData(PlayingUser playingUser)
		{
			PlayingUser = playingUser;
			// Invalid until a device takes this user's choice.
			Device = Device.Invalid;
		}

		public PlayingUser PlayingUser { get; private set; }

		public Device Device { get; set; }

		/// <summary>
		/// Null until a team is picked. UniformSelectedIndex indexes its UniformsData and starts at
		/// 0.
		/// </summary>
		public TeamData TeamData { get; set; }

		public int UniformSelectedIndex { get; set; }
	}
}
