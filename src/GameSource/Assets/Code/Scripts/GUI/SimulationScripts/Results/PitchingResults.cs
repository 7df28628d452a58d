using UnityEngine;
using System.Runtime.Serialization;

namespace Game {
	/// <summary> Pitching stats result for a player in a at bat or an inning. </summary>
	/// <remarks> Calling Add on PitchingResults adds the stats for the class. </remarks>
	[System.Serializable]
	public class PitchingResults : SimulationResults<PitchingResults>, ISerializable
	{
		/// <summary>
		/// Innings per game used to scale the earned run average.
		/// </summary>
		public const int kEarnedRunAverageInningCount = 9;
		/// <summary>
		/// Values index _cumulativeStats and name the saved keys, so members must keep their order.
		/// None (-1) is not a valid index. Count sizes the array and must stay last.
		/// </summary>
		public enum CumulativeStats
		{
			None = -1,
			Out,
			Win,
			Loss,
			BlownSave,
			Save,
			Run,
			EarnedRun,
			Hit,
			Double,
			Triple,
			Homerun,
			StrikeOut,
			Walk,
			HitByPitch,
			Count
		}

		public PitchingResults()
			: base((int)CumulativeStats.Count)
		{
		}

		public PitchingResults(SerializationInfo info, StreamingContext context)
			: base(info, context, (int)CumulativeStats.Count)
		{
		}

		/// <summary> Gets the outs. </summary>
		/// <value> The outs. </value>
		public int Outs
		{
			get
			{
				return GetCumulativeStat(CumulativeStats.Out);
			}
		}

		/// <summary> Gets the completed innings pitched. </summary>
		/// <value> The completed innings pitched. </value>
		public int CompleteInningsPitched
		{
			get
			{
				// Integer division: 7 outs gives 2 complete innings.
				return Outs / 3;
			}
		}

		/// <summary> Gets the plus 1/3 innings pitched. </summary>
		/// <value> The plus 1/3 innings pitched. </value>
		public int IncompleteInningPitchedThirds
		{
			get
			{
				// Outs into the current inning, always 0 to 2. Example: 7 outs gives 1.
				return Outs - (CompleteInningsPitched * 3);
			}
		}

		/// <summary> Gets the innings pitched. </summary>
		/// <value> The innings pitched. </value>
		public float InningsPitched
		{
			get
			{
				// True fraction: 7 outs gives 2.333, not the 2.1 box-score notation.
				return Outs / 3.0f;
			}
		}

		/// <summary> Gets the wins. </summary>
		/// <value> The wins. </value>
		public int Wins
		{
			get
			{
				return GetCumulativeStat(CumulativeStats.Win);
			}
		}

		/// <summary> Gets the losses. </summary>
		/// <value> The losses. </value>
		public int Losses
		{
			get
			{
				return GetCumulativeStat(CumulativeStats.Loss);
			}
		}

		/// <summary> Gets the blown saves. </summary>
		/// <value> The blown saves. </value>
		public int BlownSaves
		{
			get
			{
				return GetCumulativeStat(CumulativeStats.BlownSave);
			}
		}

		/// <summary> Gets the saves. </summary>
		/// <value> The saves. </value>
		public int Saves
		{
			get
			{
				return GetCumulativeStat(CumulativeStats.Save);
			}
		}

		/// <summary> Gets the runs. </summary>
		/// <value> The runs. </value>
		public int Runs
		{
			get
			{
				return GetCumulativeStat(CumulativeStats.Run);
			}
		}

		/// <summary> Gets the earned runs. </summary>
		/// <value> The earned runs. </value>
		public int EarnedRuns
		{
			get
			{
				return GetCumulativeStat(CumulativeStats.EarnedRun);
			}
		}

		/// <summary> Gets the hits. </summary>
		/// <value> The hits. </value>
		public int Hits
		{
			get
			{
				return GetCumulativeStat(CumulativeStats.Hit);
			}
		}
		/// <summary> Gets the homeruns. </summary>
		/// <value> The homeruns. </value>
		public int Homeruns
		{
			get
			{
				return GetCumulativeStat(CumulativeStats.Homerun);
			}
		}

		/// <summary> Gets the strike outs. </summary>
		/// <value> The strike outs. </value>
		public int StrikeOuts
		{
			get
			{
				return GetCumulativeStat(CumulativeStats.StrikeOut);
			}
		}

		/// <summary> Gets the walks. </summary>
		/// <value> The walks. </value>
		public int Walks
		{
			get
			{
				return GetCumulativeStat(CumulativeStats.Walk);
			}
		}

		/// <summary> Gets the hit by pitch. </summary>
		/// <value> The hit by pitch. </value>
		public int HitByPitch
		{
			get
			{
				return GetCumulativeStat(CumulativeStats.HitByPitch);
			}
		}

		/// <summary> Gets the earned run average. </summary>
		/// <value> The earned run average. </value>
		public float EarnedRunAverage
		{
			get
			{
				// With no outs, any earned run gives Infinity and none gives 0. This keeps the
				// division below from ever dividing by zero.
				if (Outs == 0)
				{
					if (EarnedRuns > 0)
					{
						return Mathf.Infinity;
					}

					return 0.0f;
				}

				// Example: 3 earned runs over 7 outs is 3 / 2.333 × 9 ≈ 11.57.
				return ((float)EarnedRuns / InningsPitched) * kEarnedRunAverageInningCount;
			}
		}

		/// <summary> Increases the statistics by a given amount. </summary>
		/// <param name="stat"> Stat to increase. </param>
		/// <param name="qty"> Quantize to increase by. </param>
		public void IncreaseStat(CumulativeStats stat, int qty)
		{
			base.IncreaseStat((int)stat, qty);
		}

		/// <summary> Gets the cumulative stat. </summary>
		/// <returns> The stat. </returns>
		/// <param name="stat"> Stat to fetch. </param>
		private int GetCumulativeStat(CumulativeStats stat) {
			return _cumulativeStats[(int)stat];
		}

		/// <summary> Gets the object data. </summary>
		/// <param name="info"> Info. </param>
		/// <param name="context"> Context. </param>
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context) {
			GetObjectData(info, context);
		}
	}
}
