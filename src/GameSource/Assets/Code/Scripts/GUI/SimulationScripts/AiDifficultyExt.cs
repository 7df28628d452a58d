namespace Game {
	/// <summary> Extensions of the Ai difficulty enumeration. </summary>
	public static class AiDifficultyExt {
		/// <summary> Transforms Ai difficulty to batting difficulty. </summary>
		/// <param name="isAi"> True if for the Ai team, false otherwise. </param>
		public static BattingDifficulty ToBattingDifficulty(this eAiDifficulty aiDifficulty, bool isAi) {
			// Fallback for any value not listed below: the player-side Easy, even when isAi is
			// true.
			BattingDifficulty difficulty = BattingDifficulty.Easy;
			switch (aiDifficulty) {
			case eAiDifficulty.Easy:
				difficulty = isAi ? BattingDifficulty.AiEasy : BattingDifficulty.Easy;
				break;

			case eAiDifficulty.Medium:
				difficulty = isAi ? BattingDifficulty.AiMedium : BattingDifficulty.Medium;
				break;

			case eAiDifficulty.Hard:
				difficulty = isAi ? BattingDifficulty.AiHard : BattingDifficulty.Hard;
				break;

			default:
				break;
			}

			return difficulty;
		}
	}
}
