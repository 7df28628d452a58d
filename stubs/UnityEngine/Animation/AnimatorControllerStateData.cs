// Stand-in data for Unity's animator controller states (UnityEngine): a state of a RuntimeAnimatorController.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Serializable]
	public class AnimatorControllerStateData
	{
		public string name;
		public string tag = "";
		public float length = 1f;
		public bool loop;
		public float speed = 1f;
		public List<AnimatorControllerEventData> events = new List<AnimatorControllerEventData>();
		public List<AnimatorControllerTransitionData> transitions = new List<AnimatorControllerTransitionData>();

		internal AnimationClip ToClip()
		{
			AnimationClip clip = new AnimationClip();
			clip.name = name;
			clip.length = length;
			clip.wrapMode = loop ? WrapMode.Loop : WrapMode.Once;
			List<AnimationEvent> clipEvents = new List<AnimationEvent>();
			foreach (AnimatorControllerEventData e in events)
				clipEvents.Add(e.ToEvent());
			clip.events = clipEvents.ToArray();
			return clip;
		}
	}
}
