// Stand-in for Unity's LODGroup (UnityEngine): which level of detail is forced (-1: chosen by distance).
namespace UnityEngine
{
	public class LODGroup : Component
	{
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

		public int lodCount { get; set; } = 1;
		public int forcedLOD { get; private set; } = -1;

		public void ForceLOD(int index)
		{
			forcedLOD = index;
		}
	}
}
