// Stand-in for Unity's legacy Animation (UnityEngine): named clips played by time (no curves are sampled).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour, IEnumerable
	{
		[SerializeField]
		private AnimationClip m_Animation;
		[SerializeField]
		private AnimationClip[] m_Animations = new AnimationClip[0];

		private Dictionary<string, AnimationState> _states;

		public WrapMode wrapMode { get; set; }
		public bool playAutomatically { get; set; } = true;

		public AnimationClip clip
		{
			get { return m_Animation; }
			set { m_Animation = value; }
		}

		private Dictionary<string, AnimationState> States
		{
			get
			{
				// A clone (Instantiate copies engine fields) gets states of its own.
				if (_states != null && _states.Count > 0 && new List<AnimationState>(_states.Values)[0].m_Owner != this)
				{
					Dictionary<string, AnimationState> copied = new Dictionary<string, AnimationState>();
					foreach (KeyValuePair<string, AnimationState> pair in _states)
						copied[pair.Key] = pair.Value.CopyFor(this);
					_states = copied;
				}
				if (_states == null)
				{
					_states = new Dictionary<string, AnimationState>();
					foreach (AnimationClip c in m_Animations)
						if (c != null)
							AddClip(c, c.name);
					if (m_Animation != null && !_states.ContainsKey(m_Animation.name))
						AddClip(m_Animation, m_Animation.name);
				}
				return _states;
			}
		}

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				return States.TryGetValue(name, out state) ? state : null;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState state = new AnimationState();
			state.m_Owner = this;
			state.clip = clip;
			state.name = newName;
			state.wrapMode = clip.wrapMode;
			States[newName] = state;
		}

		public int GetClipCount()
		{
			return States.Count;
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in States.Values)
					if (s.m_Playing)
						return true;
				return false;
			}
		}

		public bool IsPlaying(string name)
		{
			AnimationState state = this[name];
			return state != null && state.m_Playing;
		}

		public bool Play()
		{
			return m_Animation != null && Play(m_Animation.name);
		}

		// Plays the named clip from the start and stops the others of its layer.
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null)
				return false;
			foreach (AnimationState s in States.Values)
				if (s != state && s.layer == state.layer)
					s.m_Playing = false;
			state.time = 0f;
			state.weight = 1f;
			state.m_Playing = true;
			return true;
		}

		/// <summary>
		/// Switches at once, like Play. Unity cross-fades over 0.3 seconds by default, fading this
		/// clip in and the others out.
		/// </summary>
		public void CrossFade(string animation)
		{
			Play(animation);
		}

		public void CrossFade(string animation, float fadeLength)
		{
			// fadeLength is ignored and the clip starts at full weight. Unity blends it in over
			// fadeLength seconds.
			Play(animation);
		}

		public void Stop()
		{
			foreach (AnimationState s in States.Values)
			{
				s.m_Playing = false;
				s.time = 0f;
			}
		}

		public void Stop(string name)
		{
			AnimationState state = this[name];
			if (state != null)
			{
				state.m_Playing = false;
				state.time = 0f;
			}
		}

		public IEnumerator GetEnumerator()
		{
			return States.Values.GetEnumerator();
		}

		internal override void OnEngineEnable()
		{
			if (playAutomatically && m_Animation != null && !isPlaying)
				Play();
		}

		// Advances the playing states; a Once/Default state stops at its end, Loop/PingPong/ClampForever go on.
		internal override void EngineUpdate()
		{
			foreach (AnimationState s in new List<AnimationState>(States.Values))
			{
				if (!s.m_Playing)
					continue;
				float from = s.time;
				s.time += Time.deltaTime * s.speed;
				FireEvents(s, from, s.time);
				WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
				if (s.time >= s.length && (mode == WrapMode.Default || mode == WrapMode.Once))
				{
					s.m_Playing = false;
					s.time = 0f;
				}
			}
		}

		private void FireEvents(AnimationState s, float from, float to)
		{
			if (s.clip == null || s.length <= 0f)
				return;
			foreach (AnimationEvent e in s.clip.events)
			{
				for (float at = e.time; at <= to; at += s.length)
				{
					if (at > from || (at == 0f && from == 0f))
					{
						AnimationEvent evt = e.Copy();
						evt.animationState = s;
						evt.isFiredByLegacy = true;
						evt.Fire(gameObject);
					}
					WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
					if (mode != WrapMode.Loop && mode != WrapMode.PingPong)
						break;
				}
			}
		}
	}
}
