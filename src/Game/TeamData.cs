using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	// -----------------------------------------------------------------------
	// <summary>
	// Data of a team of the team selection screens: the team, its names and colour from its team info, its logo,
	// its uniforms and whether it is locked. A team without team info is the "random team" item.
	// </summary>
	// -----------------------------------------------------------------------
	public class TeamData
	{
		/// <summary>
		/// Null makes this the random-team item.
		/// </summary>
		private CYVERATeamInfo _teamInfo;

		public TeamData(int id, eTeam team, CYVERATeamInfo teamInfo, string logoPath, List<UniformSelectionData> uniformsData, bool isLocked)
		{
			Id = id;
			Team = team;
			_teamInfo = teamInfo;
			LogoPath = logoPath;
			UniformsData = uniformsData;
			IsLocked = isLocked;
		}

		/// <summary>
		/// Position of the team in the list of the screen.
		/// </summary>
		public int Id { get; private set; }

		public eTeam Team { get; private set; }

		/// <summary>
		/// Sprite name of the small logo of the team.
		/// </summary>
		public string LogoPath { get; private set; }

		public List<UniformSelectionData> UniformsData { get; private set; }

		public bool IsLocked { get; private set; }

		public bool IsRandom
		{
			get { return _teamInfo == null; }
		}

		public bool IsAllStar
		{
			// IsRandom is tested first, so Team.IsAllStar is never asked for the random item.
			get { return !IsRandom && Team.IsAllStar(); }
		}

		public string TeamName
		{
			// The random item has an empty name and city and a gray colour.
			get { return IsRandom ? string.Empty : _teamInfo.Name; }
		}

		public string TeamCity
		{
			get { return IsRandom ? string.Empty : _teamInfo.City; }
		}

		public Color TeamColor
		{
			get { return IsRandom ? Color.gray : _teamInfo.Color; }
		}
	}
}
