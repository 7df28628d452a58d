// Stand-in data for Unity's animation events on a clip (UnityEngine): an event of an animator controller state.
using System;

namespace UnityEngine
{
	[Serializable]
	public class AnimatorControllerEventData
	{
		public float time;
		public string functionName;
		public float floatParameter;
		public int intParameter;
		public string stringParameter = "";

		internal AnimationEvent ToEvent()
		{
			AnimationEvent e = new AnimationEvent();
			e.time = time;
			e.functionName = functionName;
			e.floatParameter = floatParameter;
			e.intParameter = intParameter;
			e.stringParameter = stringParameter;
			return e;
		}
	}
}
