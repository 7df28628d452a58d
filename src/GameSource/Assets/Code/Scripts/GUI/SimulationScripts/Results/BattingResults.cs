using System.Runtime.Serialization;

namespace Game {
	/// <summary> Batting stats of a player for a single at bat or an entire inning. </summary>
	/// <remarks> Calling Add on BattingResults adds the stats for the class. </remarks>
	[System.Serializable]
	public class BattingResults : SimulationResults<BattingResults>, ISerializable {
		/// <summary>
		/// Values index _cumulativeStats and name the saved keys a0, a1 and so on, so reordering or
		/// inserting members remaps saved data. None is -1 and is not a valid index for the getters
		/// or IncreaseStat. Count sizes the array and must stay last.
		/// </summary>
		public enum CumulativeStats {
			None = -1,
			AtBat,
			Hit,
			Double,
			Triple,
			Homerun,
			Run,
			RunBattedIn,
			StrikeOut,
			Walk,
			HitByPitch,
			StolenBase,
			Count
		}

		public BattingResults()
			: base((int)CumulativeStats.Count) {
		}

		public BattingResults(SerializationInfo info, StreamingContext context)
			: base(info, context, (int)CumulativeStats.Count) {
		}

		/// <summary> Gets the atbats. </summary>
		public int AtBats {
			get {
				return GetCumulativeStat(CumulativeStats.AtBat);
			}
		}

		/// <summary> Gets the hits. </summary>
		public int Hits {
			get {
				return GetCumulativeStat(CumulativeStats.Hit);
			}
		}

		/// <summary> Gets the doubles. </summary>
		public int Doubles {
			get {
				return GetCumulativeStat(CumulativeStats.Double);
			}
		}

		/// <summary> Gets the triples. </summary>
		public int Triples {
			get {
				return GetCumulativeStat(CumulativeStats.Triple);
			}
		}

		/// <summary> Gets the homeruns. </summary>
		public int Homeruns {
			get {
				return GetCumulativeStat(CumulativeStats.Homerun);
			}
		}

		/// <summary> Gets the runs. </summary>
		public int Runs {
			get {
				return GetCumulativeStat(CumulativeStats.Run);
			}
		}

		/// <summary> Gets the runs batted in. </summary>
		public int RunsBattedIn {
			get {
				return GetCumulativeStat(CumulativeStats.RunBattedIn);
			}
		}

		/// <summary> Gets the strike outs. </summary>
		public int StrikeOuts {
			get {
				return GetCumulativeStat(CumulativeStats.StrikeOut);
			}
		}

		/// <summary> Gets the stolen bases. </summary>
		public int StolenBases {
			get {
				return GetCumulativeStat(CumulativeStats.StolenBase);
			}
		}

		/// <summary> Gets the hit by pitch. </summary>
		public int HitByPitch {
			get {
				return GetCumulativeStat(CumulativeStats.HitByPitch);
			}
		}

		/// <summary> Gets the walks. </summary>
		public int Walks {
			get {
				return GetCumulativeStat(CumulativeStats.Walk);
			}
		}

		/// <summary> Gets the batting average. </summary>
		public float BattingAverage {
			get {
				// Zero at bats returns 0 instead of dividing by zero. Example: 3 hits in 10 at
				// bats gives 0.300. Only Hit and AtBat feed the ratio.
				int atBats = GetCumulativeStat(CumulativeStats.AtBat);
				if (atBats == 0) {
					return 0f;
				}

				return (float)GetCumulativeStat(CumulativeStats.Hit) / (float)atBats;
			}
		}

		/// <summary> Increases the statistics by a given amount. </summary>
		/// <param name="stat"> Stat to increase. </param>
		/// <param name="qty"> Quantize to increase by. </param>
		public void IncreaseStat(CumulativeStats stat, int qty) {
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
			// Explicit ISerializable entry point. It forwards to the base, which writes every stat
			// under its indexed key.
			GetObjectData(info, context);
		}
	}
}
