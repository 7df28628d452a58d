// Stand-in for Unity's AnimationState (UnityEngine): a clip's playback state inside a legacy Animation.
namespace UnityEngine
{
	public class AnimationState
	{
		internal bool m_Playing;
		internal Animation m_Owner;

		public AnimationClip clip { get; internal set; }
		/// <summary>
		/// Only this assembly can set the name here, whereas Unity's AnimationState.name can be set
		/// by any script.
		/// </summary>
		public string name { get; internal set; }
		public bool enabled { get { return m_Playing; } set { m_Playing = value; } }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		public float weight { get; set; }
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }

		public float length
		{
			get { return clip != null ? clip.length : 0f; }
		}

		internal AnimationState CopyFor(Animation owner)
		{
			AnimationState copy = (AnimationState)MemberwiseClone();
			copy.m_Owner = owner;
			return copy;
		}

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}
	}
}
