// Stand-in for Unity's Animator (UnityEngine): parameters, the current (and next) state of a RuntimeAnimatorController,
// normalized time advanced each frame, transitions, triggers and animation events. No poses are computed.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		// A state being played: its data (null for a state entered by name without a controller) and its time.
		// A struct, so that a cloned Animator (Instantiate copies engine fields) plays on independently.
		private struct PlayingState
		{
			public bool Valid;
			public AnimatorControllerStateData Data;
			public int FullPathHash;
			public int ShortNameHash;
			public int TagHash;
			public float Length;
			public bool Loop;
			public float Speed;
			public float NormalizedTime;
		}

		[SerializeField]
		private RuntimeAnimatorController m_Controller;

		private Dictionary<int, float> _floats = new Dictionary<int, float>();
		private Dictionary<int, int> _ints = new Dictionary<int, int>();
		private Dictionary<int, bool> _bools = new Dictionary<int, bool>();
		private PlayingState _current;
		private PlayingState _next;
		private float _transitionDuration;
		private float _transitionElapsed;
		private float[] _layerWeights = new float[] { 1f };
		private bool _initialized;

		public float speed { get; set; } = 1f;
		public bool applyRootMotion { get; set; }
		public AnimatorCullingMode cullingMode { get; set; }
		public Vector3 lookAtPosition { get; private set; }
		public float lookAtWeight { get; private set; }

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return m_Controller; }
			set
			{
				m_Controller = value;
				_initialized = false;
				EnsureInitialized();
			}
		}

		// Unity sends an Animator back to its default state when its object is switched off and on again (what was set
		// while it was off is lost).
		internal override void OnEngineEnable()
		{
			base.OnEngineEnable();
			_initialized = false;
		}

		public int layerCount
		{
			// Counts one layer for any controller. Unity counts every layer the controller has.
			get { return m_Controller != null ? 1 : 0; }
		}

		// Unity's Animator.StringToHash is a CRC32 of the UTF-8 string.
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
			{
				crc ^= b;
				for (int i = 0; i < 8; i++)
					crc = (crc & 1u) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
			}
			return (int)~crc;
		}

		// First use (or a new controller): parameters to their defaults, the default state entered.
		private void EnsureInitialized()
		{
			if (_initialized)
				return;
			_initialized = true;
			_floats = new Dictionary<int, float>();
			_ints = new Dictionary<int, int>();
			_bools = new Dictionary<int, bool>();
			_next = new PlayingState();
			_current = new PlayingState();
			if (m_Controller == null)
				return;
			foreach (AnimatorControllerParameterData p in m_Controller.parameters)
			{
				int id = StringToHash(p.name);
				_floats[id] = p.defaultFloat;
				_ints[id] = p.defaultInt;
				_bools[id] = p.type == "Trigger" ? false : p.defaultBool;
			}
			AnimatorControllerStateData state = m_Controller.DefaultState;
			if (state != null)
				_current = MakeState(state);
		}

		private PlayingState MakeState(AnimatorControllerStateData data)
		{
			PlayingState s = new PlayingState();
			s.Valid = true;
			s.Data = data;
			s.FullPathHash = StringToHash(m_Controller.layerName + "." + data.name);
			s.ShortNameHash = StringToHash(data.name);
			s.TagHash = StringToHash(data.tag ?? "");
			s.Length = data.length > 0f ? data.length : 1f;
			s.Loop = data.loop;
			s.Speed = data.speed;
			return s;
		}

		// The state named by hash: from the controller, or (without one) a plain 1-second state of that name.
		private PlayingState StateFor(int hash)
		{
			if (m_Controller == null)
			{
				PlayingState s = new PlayingState();
				s.Valid = true;
				s.Length = 1f;
				s.Speed = 1f;
				s.FullPathHash = hash;
				s.ShortNameHash = hash;
				s.TagHash = StringToHash("");
				return s;
			}
			AnimatorControllerStateData data = m_Controller.FindState(hash);
			if (data == null)
			{
				Debug.LogWarning("Animator.GotoState: State could not be found");
				return new PlayingState();
			}
			return MakeState(data);
		}

		// ---- Parameters ----

		public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
		public void SetFloat(int id, float value) { EnsureInitialized(); _floats[id] = value; }
		public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(StringToHash(name), value, dampTime, deltaTime); }

		// Damped towards value: Unity moves the parameter a step per call with a critically damped spring.
		public void SetFloat(int id, float value, float dampTime, float deltaTime)
		{
			float current = GetFloat(id);
			if (dampTime <= 0f || deltaTime <= 0f)
			{
				SetFloat(id, value);
				return;
			}
			float velocity = 0f;
			SetFloat(id, Mathf.SmoothDamp(current, value, ref velocity, dampTime, Mathf.Infinity, deltaTime));
		}

		public float GetFloat(string name) { return GetFloat(StringToHash(name)); }

		public float GetFloat(int id)
		{
			EnsureInitialized();
			float value;
			return _floats.TryGetValue(id, out value) ? value : 0f;
		}

		public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
		public void SetInteger(int id, int value) { EnsureInitialized(); _ints[id] = value; }
		public int GetInteger(string name) { return GetInteger(StringToHash(name)); }

		public int GetInteger(int id)
		{
			EnsureInitialized();
			int value;
			return _ints.TryGetValue(id, out value) ? value : 0;
		}

		public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
		public void SetBool(int id, bool value) { EnsureInitialized(); _bools[id] = value; }
		public bool GetBool(string name) { return GetBool(StringToHash(name)); }

		public bool GetBool(int id)
		{
			EnsureInitialized();
			bool value;
			return _bools.TryGetValue(id, out value) && value;
		}

		public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
		public void SetTrigger(int id) { SetBool(id, true); }
		public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }
		public void ResetTrigger(int id) { SetBool(id, false); }

		// ---- Layers and IK (stored; no poses here) ----

		public float GetLayerWeight(int layerIndex)
		{
			return layerIndex >= 0 && layerIndex < _layerWeights.Length ? _layerWeights[layerIndex] : 0f;
		}

		public void SetLayerWeight(int layerIndex, float weight)
		{
			if (layerIndex >= 0 && layerIndex < _layerWeights.Length)
				_layerWeights[layerIndex] = weight;
		}

		public void SetLookAtPosition(Vector3 lookAtPosition)
		{
			this.lookAtPosition = lookAtPosition;
		}

		public void SetLookAtWeight(float weight) { lookAtWeight = weight; }
		/// <summary>
		/// bodyWeight is dropped, and so are the head, eyes and clamp weights of the longer
		/// overloads. Only the overall weight is kept, while Unity keeps each one for its look-at
		/// IK.
		/// </summary>
		public void SetLookAtWeight(float weight, float bodyWeight) { lookAtWeight = weight; }
		public void SetLookAtWeight(float weight, float bodyWeight, float headWeight) { lookAtWeight = weight; }
		public void SetLookAtWeight(float weight, float bodyWeight, float headWeight, float eyesWeight) { lookAtWeight = weight; }
		public void SetLookAtWeight(float weight, float bodyWeight, float headWeight, float eyesWeight, float clampWeight) { lookAtWeight = weight; }

		// ---- States ----

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			Play(StringToHash(stateName), layer, normalizedTime);
		}

		// Enters the state at once; without a time it restarts a different state and keeps the time of the same one.
		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			// The layer argument is ignored and the single state is replaced. Unity enters the
			// state on the layer it is given.
			EnsureInitialized();
			bool same = _current.Valid && (_current.FullPathHash == stateNameHash || _current.ShortNameHash == stateNameHash);
			if (same && float.IsNegativeInfinity(normalizedTime))
			{
				_next = new PlayingState();
				return;
			}
			PlayingState state = StateFor(stateNameHash);
			if (!state.Valid)
				return;
			state.NormalizedTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
			_current = state;
			_next = new PlayingState();
		}

		public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			CrossFade(StringToHash(stateName), transitionDuration, layer, normalizedTime);
		}

		// Starts a transition to the state; the duration is a fraction of the current state's length.
		public void CrossFade(int stateNameHash, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			// The layer argument is ignored here too. The transition always runs on the single
			// state pair, not on the layer Unity would use.
			EnsureInitialized();
			PlayingState state = StateFor(stateNameHash);
			if (!state.Valid)
				return;
			state.NormalizedTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
			StartTransition(state, _current.Valid ? transitionDuration * _current.Length : 0f);
		}

		private void StartTransition(PlayingState state, float durationSeconds)
		{
			if (!_current.Valid || durationSeconds <= 0f)
			{
				_current = state;
				_next = new PlayingState();
				return;
			}
			_next = state;
			_transitionDuration = durationSeconds;
			_transitionElapsed = 0f;
		}

		public bool IsInTransition(int layerIndex)
		{
			// layerIndex is ignored: there is one transition for every index. Unity answers for
			// each layer separately.
			return _next.Valid;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			// Any layerIndex gives the same state here, where Unity reports the state of that
			// layer.
			EnsureInitialized();
			return Info(_current);
		}

		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
		{
			// Any layerIndex gives the same next state. Unlike the current-state query, this does
			// not call EnsureInitialized first.
			return Info(_next);
		}

		private static AnimatorStateInfo Info(PlayingState s)
		{
			AnimatorStateInfo info = new AnimatorStateInfo();
			if (!s.Valid)
				return info;
			info.m_FullPathHash = s.FullPathHash;
			info.m_ShortNameHash = s.ShortNameHash;
			info.m_TagHash = s.TagHash;
			info.m_NormalizedTime = s.NormalizedTime;
			info.m_Length = s.Length;
			info.m_Speed = s.Speed;
			info.m_Loop = s.Loop;
			return info;
		}

		public AnimationInfo[] GetCurrentAnimationClipState(int layerIndex)
		{
			EnsureInitialized();
			if (!_current.Valid)
				return new AnimationInfo[0];
			AnimationInfo info = new AnimationInfo();
			info.m_Clip = ClipOf(_current);
			info.m_Weight = _next.Valid ? 1f - _transitionElapsed / _transitionDuration : 1f;
			return new AnimationInfo[] { info };
		}

		private static AnimationClip ClipOf(PlayingState s)
		{
			if (s.Data != null)
				return s.Data.ToClip();
			AnimationClip clip = new AnimationClip();
			clip.length = s.Length;
			return clip;
		}

		// ---- Time ----

		public void Update(float deltaTime)
		{
			Advance(deltaTime);
		}

		internal override void EngineUpdate()
		{
			Advance(Time.deltaTime);
		}

		private void Advance(float deltaTime)
		{
			EnsureInitialized();
			if (!_current.Valid)
				return;
			// A parameter set since the last update takes its transition before the state plays on, as in Unity.
			if (!_next.Valid)
				CheckTransitions();
			float dt = deltaTime * speed;
			if (_next.Valid)
			{
				_next.NormalizedTime += dt * _next.Speed / _next.Length;
				_transitionElapsed += Mathf.Abs(dt);
			}
			AdvanceCurrent(dt);
			if (_next.Valid && _transitionElapsed >= _transitionDuration)
			{
				_current = _next;
				_next = new PlayingState();
			}
			if (!_next.Valid && _current.Valid)
				CheckTransitions();
		}

		// Moves the current state's time and fires the events passed on the way (an event may change the state).
		private void AdvanceCurrent(float dt)
		{
			PlayingState s = _current;
			float from = s.NormalizedTime;
			s.NormalizedTime += dt * s.Speed / s.Length;
			_current.NormalizedTime = s.NormalizedTime;
			if (s.Data == null || s.Data.events.Count == 0 || s.NormalizedTime <= from)
				return;
			float to = s.NormalizedTime;
			int firstCycle = Mathf.FloorToInt(from);
			int lastCycle = s.Loop ? Mathf.FloorToInt(to) : 0;
			for (int cycle = Mathf.Max(firstCycle, 0); cycle <= lastCycle; cycle++)
			{
				foreach (AnimatorControllerEventData e in s.Data.events.ToArray())
				{
					float at = cycle + e.time / s.Length;
					bool passed = at > from && at <= to || (at == 0f && from == 0f && to > 0f);
					if (passed && gameObject != null)
					{
						AnimationEvent evt = e.ToEvent();
						evt.animatorStateInfo = Info(s);
						evt.isFiredByAnimator = true;
						evt.Fire(gameObject);
					}
				}
			}
		}

		private void CheckTransitions()
		{
			if (m_Controller == null)
				return;
			foreach (AnimatorControllerTransitionData t in m_Controller.anyStateTransitions)
			{
				if (_current.Data != null && t.to == _current.Data.name)
					continue;
				if (TryTransition(t))
					return;
			}
			if (_current.Data == null)
				return;
			foreach (AnimatorControllerTransitionData t in _current.Data.transitions)
				if (TryTransition(t))
					return;
		}

		private bool TryTransition(AnimatorControllerTransitionData t)
		{
			bool usesExitTime = t.hasExitTime || t.conditions.Count == 0;
			if (usesExitTime && _current.NormalizedTime < t.exitTime)
				return false;
			foreach (AnimatorControllerConditionData c in t.conditions)
				if (!ConditionHolds(c))
					return false;
			AnimatorControllerStateData target = m_Controller.FindState(StringToHash(t.to));
			if (target == null)
				return false;
			foreach (AnimatorControllerConditionData c in t.conditions)
				if (IsTrigger(c.parameter))
					_bools[StringToHash(c.parameter)] = false;
			StartTransition(MakeState(target), t.duration * _current.Length);
			return true;
		}

		private bool IsTrigger(string parameter)
		{
			foreach (AnimatorControllerParameterData p in m_Controller.parameters)
				if (p.name == parameter)
					return p.type == "Trigger";
			return false;
		}

		private bool ConditionHolds(AnimatorControllerConditionData c)
		{
			int id = StringToHash(c.parameter);
			switch (c.mode)
			{
				case "If": return GetBool(id);
				case "IfNot": return !GetBool(id);
				case "Greater": return ValueOf(c.parameter, id) > c.threshold;
				case "Less": return ValueOf(c.parameter, id) < c.threshold;
				case "Equals": return ValueOf(c.parameter, id) == c.threshold;
				case "NotEqual": return ValueOf(c.parameter, id) != c.threshold;
				default: return false;
			}
		}

		private float ValueOf(string parameter, int id)
		{
			foreach (AnimatorControllerParameterData p in m_Controller.parameters)
				if (p.name == parameter && p.type == "Int")
					return GetInteger(id);
			return GetFloat(id);
		}
	}
}
