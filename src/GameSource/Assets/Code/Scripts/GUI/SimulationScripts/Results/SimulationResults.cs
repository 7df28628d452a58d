using UnityEngine;
using System.Runtime.Serialization;

namespace Game {
	/// <summary> Base class for simulation results. This contains stat/event per plate appearance data. 
	/// Use to add to a cumulative statistic based object. </summary>
	public abstract class SimulationResults<T> where T : SimulationResults<T> {
		/// <summary>
		/// Key prefix. Stat i is saved as "a" + i, for example a0 or a1.
		/// </summary>
		private const string _kCumulativeStatsKey = "a";
			
		protected int[] _cumulativeStats;

		/// <summary> Inits the instance. </summary>
		/// <param name="statsCount"> Number of stats. </param>
		public SimulationResults(int statsCount) {
			_cumulativeStats = new int[statsCount];
		}

		/// <summary> Inits the instance. </summary>
		/// <param name="info"> Info. </param>
		/// <param name="context"> Context. </param>
		/// <param name="statsCount"> Number of stats. </param>
		public SimulationResults(SerializationInfo info, StreamingContext context, int statsCount) {
			// Reads exactly statsCount keys. GetInt32 throws for a missing key, so data saved
			// before a stat was added cannot be loaded.
			_cumulativeStats = new int[statsCount];
			for (int i = 0; i < _cumulativeStats.Length; i++) {
				_cumulativeStats[i] = info.GetInt32(_kCumulativeStatsKey + i);
			}
		}

		/// <summary> Data to be serialized for this class. </summary>
		/// <param name="info"> Info. </param>
		/// <param name="context"> Context. </param>
		public void GetObjectData(SerializationInfo info, StreamingContext context) {
			for (int i = 0; i < _cumulativeStats.Length; i++) {
				info.AddValue(_kCumulativeStatsKey + i, _cumulativeStats[i]);
			}
		}

		/// <summary> Adds a stat other result to the already cumulated stats. </summary>
		/// <param name="simulationResults"> Simulation results. </param>
		public void Add(T simulationResults) {
			// Both arrays must have the same length, which holds when both come from the same T
			// constructor. The argument is left unchanged. Passing this instance doubles every
			// stat.
			for (int i = 0; i < _cumulativeStats.Length; i++) {
				_cumulativeStats[i] += simulationResults._cumulativeStats[i];
			}
		}

		/// <summary> Increases a stat by a certain amount. </summary>
		/// <param name="statIndex"> Index of a stat. </param>
		/// <param name="qty"> Amount of how much to increment the stat by. </param>
		protected void IncreaseStat(int statIndex, int qty) {
			// qty may be negative. statIndex must be within 0 to length - 1, or the array access
			// throws.
			_cumulativeStats[statIndex] += qty;
		}
	}
}
