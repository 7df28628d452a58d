// Stand-in for Unity's BitStream (UnityEngine): the values a NetworkView serializes, written then read in order.
using System.Collections.Generic;

namespace UnityEngine
{
	public class BitStream
	{
		private readonly Queue<object> _values = new Queue<object>();

		internal BitStream(bool writing)
		{
			isWriting = writing;
		}

		public bool isWriting { get; internal set; }
		public bool isReading { get { return !isWriting; } }

		private void Serialize<T>(ref T value)
		{
			// Values are queued as objects, not encoded. Reading with nothing left keeps the value
			// unchanged; Unity's BitStream encodes to network bytes.
			if (isWriting)
				_values.Enqueue(value);
			else if (_values.Count > 0)
				value = (T)_values.Dequeue();
		}

		public void Serialize(ref bool value) { Serialize<bool>(ref value); }
		public void Serialize(ref char value) { Serialize<char>(ref value); }
		public void Serialize(ref short value) { Serialize<short>(ref value); }
		public void Serialize(ref int value) { Serialize<int>(ref value); }
		public void Serialize(ref float value) { Serialize<float>(ref value); }
		public void Serialize(ref float value, float maxDelta) { Serialize<float>(ref value); }
		public void Serialize(ref Quaternion value) { Serialize<Quaternion>(ref value); }
		public void Serialize(ref Quaternion value, float maxDelta) { Serialize<Quaternion>(ref value); }
		public void Serialize(ref Vector3 value) { Serialize<Vector3>(ref value); }
		public void Serialize(ref Vector3 value, float maxDelta) { Serialize<Vector3>(ref value); }
		public void Serialize(ref NetworkPlayer value) { Serialize<NetworkPlayer>(ref value); }
		public void Serialize(ref NetworkViewID value) { Serialize<NetworkViewID>(ref value); }
	}
}
