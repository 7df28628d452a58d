// Stand-in for Unity's RuntimeAnimatorController (UnityEngine): an Animator's state machine, loaded as asset data.
//
// Asset JSON (assets/Resources/<Path>.json): { "type": "UnityEngine.RuntimeAnimatorController", "fields": {
//   "layerName": "Base Layer",            // full state path = layerName + "." + state name (nameHash / fullPathHash)
//   "defaultState": "Idle",               // entered on start; the first state when omitted
//   "parameters": [ { "name": "speed", "type": "Float" | "Int" | "Bool" | "Trigger",
//                     "defaultFloat": 0, "defaultInt": 0, "defaultBool": false } ],
//   "states": [ { "name": "Idle", "tag": "Idling", "length": 1.0 (seconds), "loop": true, "speed": 1.0,
//                 "events": [ { "time": 0.5 (seconds), "functionName": "Dispatch", "floatParameter": 0,
//                               "intParameter": 0, "stringParameter": "throwball" } ],
//                 "transitions": [ <transition> ] } ],
//   "anyStateTransitions": [ <transition> ] } }   // checked from every state (never to the state itself)
// <transition> = { "to": "Run", "duration": 0.1 (fraction of the source state's length),
//   "hasExitTime": false, "exitTime": 1.0 (normalized time of the source state),
//   "conditions": [ { "parameter": "go", "mode": "If" | "IfNot" | "Greater" | "Less" | "Equals" | "NotEqual",
//                     "threshold": 0 } ] }
// A transition fires when all its conditions hold and, if it has an exit time (or no conditions), the source state's
// normalized time has reached exitTime. "If" on a Trigger parameter consumes the trigger.
using System.Collections.Generic;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
		public string layerName = "Base Layer";
		public string defaultState;
		public List<AnimatorControllerParameterData> parameters = new List<AnimatorControllerParameterData>();
		public List<AnimatorControllerStateData> states = new List<AnimatorControllerStateData>();
		public List<AnimatorControllerTransitionData> anyStateTransitions = new List<AnimatorControllerTransitionData>();

		public AnimationClip[] animationClips
		{
			get
			{
				List<AnimationClip> clips = new List<AnimationClip>();
				foreach (AnimatorControllerStateData state in states)
					clips.Add(state.ToClip());
				return clips.ToArray();
			}
		}

		// A state by short name, full path ("Layer.State") or the hash of either.
		internal AnimatorControllerStateData FindState(int hash)
		{
			foreach (AnimatorControllerStateData state in states)
				if (Animator.StringToHash(state.name) == hash || Animator.StringToHash(layerName + "." + state.name) == hash)
					return state;
			return null;
		}

		internal AnimatorControllerStateData DefaultState
		{
			get
			{
				if (!string.IsNullOrEmpty(defaultState))
					return FindState(Animator.StringToHash(defaultState));
				return states.Count > 0 ? states[0] : null;
			}
		}
	}
}
