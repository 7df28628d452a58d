using UnityEngine;
using System.Runtime.Serialization;

namespace Game {
	/// <summary> Contains fielding stats for a player for at bat or inning. </summary>
	/// <remarks> Calling add on FieldingResults adds the stats for the class. </remarks>
	[System.Serializable]
	public class FieldingResults : SimulationResults<FieldingResults>, ISerializable {
		/// <summary>
		/// Error is index 0 and is saved as a0. New stats go before Count. Adding one raises the
		/// number of keys the deserializing constructor reads.
		/// </summary>
		public enum CumulativeStats {
			Error,
			Count
		}

		public FieldingResults()
			: base((int)CumulativeStats.Count) {
		}

		public FieldingResults(SerializationInfo info, StreamingContext context)
			: base(info, context, (int)CumulativeStats.Count) {
		}

		/// <summary> Gets the errors. </summary>
		public int Errors {
			get {
				return GetCumulativeStat(CumulativeStats.Error);
			}
		}

		/// <summary> Increases the statistics by a given amount. </summary>
		/// <param name="stat"> Stat to increase. </param>
		/// <param name="qty"> Quantize to increase by. </param>
		public void IncreaseStat(CumulativeStats stat, int qty) {
			base.IncreaseStat((int)stat, qty);
		}

		/// <summary> Gets the current value of a statistic. </summary>
		/// <returns> The stat. </returns>
		/// <param name="stat"> Stat to fetch. </param>
		private int GetCumulativeStat(CumulativeStats stat) {
			return _cumulativeStats[(int)stat];
		}

		/// <summary> Gets the object data. </summary>
		/// <param name="info"> Info. </param>
		/// <param name="context"> Context. </param>
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context) {
			// Forwards to the base serializer, because the base class does not implement
			// ISerializable itself.
			GetObjectData(info, context);
		}
	}
}
