/*
 * Team helpers that read league and division from the simulation data's team info, pick the
 * matching all-star team, and build the uniform selection menu. The menu lists home, then away,
 * then the alternates. Each entry's Id equals its index, and its texture is found by treating that
 * index as an eUniformType. The alternate that lands on the Retro index is relabelled, and locked
 * unless the team's season achievement is earned or all uniforms are unlocked.
 */
using System.Collections.Generic;

namespace Game
{
	public static class eTeamExtension
	{
		public static bool IsAllStar(this eTeam team)
		{
			return team == eTeam.NormalTeamCount || team == eTeam.NL_AllStar;
		}

		public static eLeague GetLeague(this eTeam team)
		{
			return ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(team).League;
		}

		public static eDivision GetDivision(this eTeam team)
		{
			return ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(team).Division;
		}

		public static eTeam CorrespondingAllStar(this eTeam team)
		{
			// Any league other than American maps to the NL all-star team.
			return ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(team).League == eLeague.American ? eTeam.AL_AllStar : eTeam.NL_AllStar;
		}

		public static List<UniformSelectionData> GetUniformMenuData(this eTeam team, UniformTexturesBank uniformTextures)
		{
			List<UniformSelectionData> uniformMenu = new List<UniformSelectionData>
			{
				new UniformSelectionData
				{
					Uniform = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(team).HomeUniform,
					Label = UILocalization.kHomeUniformLabel,
					UniformTexture2D = GetUniformTexture(team, eUniformType.Home, uniformTextures)
                
				},
				new UniformSelectionData
				{
					Id = 1,
					Uniform = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(team).AwayUniform,
					Label = UILocalization.kAwayUniformLabel,
					UniformTexture2D = GetUniformTexture(team, eUniformType.Away, uniformTextures)
				}
			};

			eUniform[] alternateUniforms = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(team).AlternateUniforms;
			for (int i = 0; i < alternateUniforms.Length; ++i)
			{
				UniformSelectionData uniformData = new UniformSelectionData
				{
					Id = uniformMenu.Count,
					Uniform = alternateUniforms[i],
					Label = UILocalization.kAlternateUniformLabel,
					UniformTexture2D = GetUniformTexture(team, (eUniformType)uniformMenu.Count, uniformTextures)
				};

				if (uniformData.Id == (int)eUniformType.Retro)
				{
					Game.SaveGame.GameProgress gameProgress = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress;
					// The season achievement flag is read by casting the team to an index.
					if (!gameProgress.SeasonAchievementProgress[(int)team] && !ManagerSingleton<GlobalData>.Instance.IsAllUniformUnlocked)
					{
						uniformData.IsLocked = true;
					}

					uniformData.Label = UILocalization.kRetroUniformLabel;
				}

				uniformMenu.Add(uniformData);
			}
			
			return uniformMenu; 
		}

		private static UnityEngine.Texture2D GetUniformTexture(eTeam team, eUniformType uniformType, UniformTexturesBank uniformTextures)
		{
			// Returns the first texture of the requested type for the team, or null if the bank
			// has no such team or type.
			for (int i = 0; i < uniformTextures.TeamUniformInfos.Length; ++i)
			{
				if (uniformTextures.TeamUniformInfos[i].Team == team)
				{
					for (int k = 0; k < uniformTextures.TeamUniformInfos[i].Uniform.Length; ++k)
					{
						if (uniformTextures.TeamUniformInfos[i].Uniform[k].Type == uniformType)
						{
							return uniformTextures.TeamUniformInfos[i].Uniform[k].Texture;
						}
					}
				}
			}
			return null;
		}
	}
}
