// Stand-in for Unity's legacy ParticleEmitter (UnityEngine): emits while "emit" is set; counts live particles.
using System.Collections.Generic;

namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
		private List<float> _ages = new List<float>();
		private ParticleEmitter _listOwner;
		private float _emitAccumulator;
		private bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}

		internal override bool IsEnabledFlag
		{
			get { return _enabled; }
		}

		public bool emit { get; set; } = true;
		public float minEmission { get; set; } = 50f;
		public float maxEmission { get; set; } = 50f;
		public float minEnergy { get; set; } = 3f;
		public float maxEnergy { get; set; } = 3f;
		public int particleCount { get { return _ages.Count; } }

		private void Own()
		{
			if (_listOwner == this)
				return;
			_ages = new List<float>(_ages);
			_listOwner = this;
		}

		public void Emit(int count)
		{
			Own();
			for (int i = 0; i < count; i++)
				_ages.Add(0f);
		}

		public void Emit()
		{
			Emit((int)Random.Range(minEmission, maxEmission));
		}

		public void ClearParticles()
		{
			_ages = new List<float>();
			_listOwner = this;
		}

		internal override void EngineUpdate()
		{
			Own();
			float dt = Time.deltaTime;
			// Every particle lives for the mean of minEnergy and maxEnergy. The legacy Unity
			// emitter instead gives each particle a random energy between the two.
			float energy = (minEnergy + maxEnergy) * 0.5f;
			for (int i = _ages.Count - 1; i >= 0; i--)
			{
				_ages[i] += dt;
				if (_ages[i] >= energy)
					_ages.RemoveAt(i);
			}
			if (!emit)
				return;
			_emitAccumulator += Random.Range(minEmission, maxEmission) * dt;
			int count = (int)_emitAccumulator;
			_emitAccumulator -= count;
			Emit(count);
		}
	}
}
