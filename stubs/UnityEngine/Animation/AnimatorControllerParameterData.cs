// Stand-in data for Unity's animator controller parameters (UnityEngine): a parameter and its default (see RuntimeAnimatorController).
using System;

namespace UnityEngine
{
	[Serializable]
	public class AnimatorControllerParameterData
	{
		public string name;
		public string type = "Float";
		public float defaultFloat;
		public int defaultInt;
		public bool defaultBool;
	}
}
