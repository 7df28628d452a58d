// Stand-in data for Unity's animator state transitions (UnityEngine): a transition of an animator controller state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Serializable]
	public class AnimatorControllerTransitionData
	{
		public string to;
		public float duration;
		public bool hasExitTime;
		public float exitTime = 1f;
		public List<AnimatorControllerConditionData> conditions = new List<AnimatorControllerConditionData>();
	}
}
