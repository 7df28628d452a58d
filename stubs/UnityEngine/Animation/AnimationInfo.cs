// Stand-in for Unity's AnimationInfo (UnityEngine): a clip playing in an Animator layer and its weight.
namespace UnityEngine
{
	public struct AnimationInfo
	{
		internal AnimationClip m_Clip;
		internal float m_Weight;

		public AnimationClip clip { get { return m_Clip; } }
		public float weight { get { return m_Weight; } }
	}
}
