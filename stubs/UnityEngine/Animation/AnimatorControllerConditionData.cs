// Stand-in data for Unity's animator transition conditions (UnityEngine): a parameter test of a transition.
using System;

namespace UnityEngine
{
	[Serializable]
	public class AnimatorControllerConditionData
	{
		public string parameter;
		public string mode = "If";
		public float threshold;
	}
}
