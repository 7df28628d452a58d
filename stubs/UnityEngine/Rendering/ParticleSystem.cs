// Stand-in for Unity's ParticleSystem (UnityEngine): play/pause/stop state, time and a count of live particles
// (particles have no positions here).
using System.Collections.Generic;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		private enum State { Stopped, Playing, Paused }

		private State _state = State.Stopped;
		private List<float> _ages = new List<float>();
		private float _emitAccumulator;

		public float duration { get; set; } = 5f;
		public bool loop { get; set; } = true;
		public bool playOnAwake { get; set; } = true;
		public float emissionRate { get; set; } = 10f;
		public float startLifetime { get; set; } = 5f;
		public float startSpeed { get; set; } = 5f;
		public float startSize { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;
		public float playbackSpeed { get; set; } = 1f;
		public int maxParticles { get; set; } = 1000;
		public bool enableEmission { get; set; } = true;
		public float time { get; set; }

		public bool isPlaying { get { return _state == State.Playing; } }
		public bool isPaused { get { return _state == State.Paused; } }
		public bool isStopped { get { return _state == State.Stopped && _ages.Count == 0; } }
		public int particleCount { get { return _ages.Count; } }

		internal override void OnEngineAwake()
		{
			if (playOnAwake)
				_state = State.Playing;
		}

		private ParticleSystem[] Systems(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[] { this };
		}

		public void Play() { Play(true); }

		public void Play(bool withChildren)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
			{
				if (ps._state == State.Stopped)
					ps.time = 0f;
				ps._state = State.Playing;
			}
		}

		public void Pause() { Pause(true); }

		public void Pause(bool withChildren)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
				ps._state = State.Paused;
		}

		// Stops emitting; the live particles die out over their lifetime.
		public void Stop() { Stop(true); }

		public void Stop(bool withChildren)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
			{
				ps._state = State.Stopped;
				ps.time = 0f;
			}
		}

		public void Clear() { Clear(true); }

		public void Clear(bool withChildren)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
				ps._ages = new List<float>();
		}

		/// <summary>
		/// Each emitted particle only adds an age of zero to the count. Unlike Unity, it gets no
		/// position, velocity, size or colour, so startSpeed, startSize and startColor are stored
		/// but never used.
		/// </summary>
		public void Emit(int count)
		{
			Own();
			for (int i = 0; i < count && _ages.Count < maxParticles; i++)
				_ages.Add(0f);
		}

		// A clone (Instantiate copies engine fields) keeps its own particle list.
		private ParticleSystem _listOwner;

		private void Own()
		{
			if (_listOwner == this)
				return;
			_ages = new List<float>(_ages);
			_listOwner = this;
		}

		internal override void EngineUpdate()
		{
			if (_state == State.Paused)
				return;
			Own();
			float dt = Time.deltaTime * playbackSpeed;
			for (int i = _ages.Count - 1; i >= 0; i--)
			{
				_ages[i] += dt;
				if (_ages[i] >= startLifetime)
					_ages.RemoveAt(i);
			}
			if (_state != State.Playing)
				return;
			time += dt;
			if (time >= duration)
			{
				if (loop)
					time %= duration;
				else
				{
					_state = State.Stopped;
					time = 0f;
					return;
				}
			}
			if (enableEmission)
			{
				_emitAccumulator += emissionRate * dt;
				int count = (int)_emitAccumulator;
				_emitAccumulator -= count;
				Emit(count);
			}
		}
	}
}
