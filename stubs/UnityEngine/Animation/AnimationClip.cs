// Stand-in for Unity's AnimationClip (UnityEngine): a named clip with a length and its animation events (no curves).
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		private readonly List<AnimationEvent> _events = new List<AnimationEvent>();

		/// <summary>
		/// Settable here with a default of 1; Unity's clip length is read-only.
		/// </summary>
		public float length { get; set; } = 1f;
		public float frameRate { get; set; } = 60f;
		public WrapMode wrapMode { get; set; }

		public AnimationEvent[] events
		{
			get { return _events.ToArray(); }
			set
			{
				_events.Clear();
				if (value != null)
					_events.AddRange(value);
				_events.Sort((a, b) => a.time.CompareTo(b.time));
			}
		}

		public void AddEvent(AnimationEvent evt)
		{
			_events.Add(evt);
			_events.Sort((a, b) => a.time.CompareTo(b.time));
		}
	}
}
