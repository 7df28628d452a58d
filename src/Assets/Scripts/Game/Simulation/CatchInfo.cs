/*
 * Holds one fielder's planned catch: its time, type, subdivision, height and side, all in
 * simulation play time. Reset marks "no catch" with infinite times and None values. SetFrom copies
 * every data field except CatchStarted. OnCatchStarted is raised only when CatchStarted changes
 * from false to true.
 */
using UnityEngine;
using GameFramework.debug;
using System;

namespace Game
{
	public class CatchInfo
	{
		public event Action OnCatchStarted;

		[DebugMenuInspect ("", "")]
		float _catchTime;
		/// <summary>
		/// Set only by its initializer, SetFrom or the setters. Reset leaves it alone, so it
		/// survives a Reset.
		/// </summary>
		float _minAnticipatedCatchTime = float.MaxValue;
		bool _catchStarted;
		eCatchType _catchType;

		public CatchInfo ()
		{
			Reset ();
		}

		/// <summary>
		/// Skips Reset. CatchStarted stays false, and every other field is copied from the source.
		/// </summary>
		public CatchInfo (CatchInfo other)
		{
			SetFrom (other);
		}

		public float CatchStartTime { get; set; }
		public float CatchRunEndTime { get; set; }
		public float CatchInterruptionTime { get; set; }
		public float CatchTime { get { return _catchTime; } set { _catchTime = value; }}
		public float MinAnticipatedCatchTime { get { return _minAnticipatedCatchTime; } set { _minAnticipatedCatchTime = value; }}
		public Fielder.CatchHeight CatchHeight { get; set; }
		public Fielder.CatchSide CatchSide { get; set; }
		public bool CatchStarted
		{
			get { return _catchStarted; }
			set
			{
				// Only a real change acts, so setting true twice raises OnCatchStarted once.
				// Setting it back to false raises nothing.
				if (CatchStarted != value)
				{
					_catchStarted = value;
					if (CatchStarted && OnCatchStarted != null)
					{
						OnCatchStarted ();
					}
				}
			}
		}
		/// <summary>
		/// After Reset, CatchTime is infinite, so this stays false until a real catch time is set.
		/// </summary>
		public bool CatchTriggered { get { return ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime >= CatchTime; } }
		[DebugMenuInspect ("", "")]
		public eCatchType CatchType
		{
			get { return _catchType; }
			set
			{
				if (_catchType != value)
				{
					_catchType = value;
				}
			}
		}

		public int CatchTypeSubdividionIndex { get; set; }
		public bool IsAvoidanceCatch { get; set; }

		public void SetFrom (CatchInfo other)
		{
			CatchTime = other.CatchTime;
			CatchStartTime = other.CatchStartTime;
			CatchRunEndTime = other.CatchRunEndTime;
			CatchInterruptionTime = other.CatchInterruptionTime;
			CatchType = other.CatchType;
			CatchTypeSubdividionIndex = other.CatchTypeSubdividionIndex;
			CatchHeight = other.CatchHeight;
			CatchSide = other.CatchSide;
			IsAvoidanceCatch = other.IsAvoidanceCatch;
			MinAnticipatedCatchTime = other.MinAnticipatedCatchTime;
		}

		public void SetMinAnticipatedCatchTimeFrom (float value)
		{
			MinAnticipatedCatchTime = value;
		}

		public void Reset ()
		{
			CatchStarted = false;
			CatchTime = float.PositiveInfinity;
			CatchStartTime = float.PositiveInfinity;
			CatchRunEndTime = float.PositiveInfinity;
			// Negative infinity here, unlike the other times, so any comparison against a real
			// play time treats it as already passed.
			CatchInterruptionTime = float.NegativeInfinity;
			CatchType = eCatchType.None;
			CatchTypeSubdividionIndex = 0;
			CatchHeight = Fielder.CatchHeight.None;
			CatchSide = Fielder.CatchSide.None;
			IsAvoidanceCatch = false;
		}

		public override string ToString ()
		{
			return "Type: " + CatchType + "  Time: " + CatchTime;
		}
	}
}
