// Stand-in for Unity's Renderer (UnityEngine): materials, bounds and visibility of a drawn object (nothing is drawn).
namespace UnityEngine
{
	public class Renderer : Component
	{
		private bool _enabled = true;

		[SerializeField]
		private Material[] m_Materials = new Material[0];
		// Which slots already hold this renderer's own copy (made on first access to material/materials, as Unity does).
		private bool[] _instanced = new bool[0];
		private Renderer _instancedFor;

		public bool enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}

		internal override bool IsEnabledFlag
		{
			get { return _enabled; }
		}

		public bool castShadows { get; set; } = true;
		public bool receiveShadows { get; set; } = true;
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public int lightmapIndex { get; set; } = -1;
		public bool useLightProbes { get; set; }

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set
			{
				if (m_Materials.Length == 0)
					m_Materials = new Material[1];
				m_Materials[0] = value;
				MarkShared(0);
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_Materials.Clone(); }
			set
			{
				m_Materials = value != null ? (Material[])value.Clone() : new Material[0];
				_instanced = new bool[m_Materials.Length];
			}
		}

		public Material material
		{
			get
			{
				if (m_Materials.Length == 0)
					return null;
				Instance(0);
				return m_Materials[0];
			}
			set { sharedMaterial = value; }
		}

		public Material[] materials
		{
			get
			{
				for (int i = 0; i < m_Materials.Length; i++)
					Instance(i);
				return (Material[])m_Materials.Clone();
			}
			set { sharedMaterials = value; }
		}

		private void Instance(int index)
		{
			if (_instancedFor != this || _instanced.Length != m_Materials.Length)
			{
				_instanced = new bool[m_Materials.Length];
				_instancedFor = this;
			}
			if (_instanced[index] || m_Materials[index] == null)
				return;
			Material copy = new Material(m_Materials[index]);
			copy.name = m_Materials[index].name + " (Instance)";
			m_Materials[index] = copy;
			_instanced[index] = true;
		}

		private void MarkShared(int index)
		{
			if (_instanced.Length != m_Materials.Length)
				_instanced = new bool[m_Materials.Length];
			_instanced[index] = false;
		}

		// Local bounds of what is drawn (the mesh of the MeshFilter); derived renderers may supply their own.
		internal virtual Bounds LocalBounds
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				if (filter != null && filter.sharedMesh != null)
					return filter.sharedMesh.bounds;
				return new Bounds(Vector3.zero, Vector3.zero);
			}
		}

		public Bounds bounds
		{
			get
			{
				Bounds local = LocalBounds;
				Matrix4x4 m = transform.localToWorldMatrix;
				Vector3 half = local.extents;
				Bounds b = new Bounds(m.MultiplyPoint3x4(local.center), Vector3.zero);
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
					b.Encapsulate(m.MultiplyPoint3x4(local.center + corner));
				}
				return b;
			}
		}

		// Seen by some enabled camera that draws this layer (bounds inside its view frustum).
		public bool isVisible
		{
			// This is worked out on each read from the frustum test alone, with no occlusion and
			// no shadow passes. Unity instead reports whether the renderer was drawn for any
			// camera in the last frame.
			get
			{
				if (!_enabled || gameObject == null || !gameObject.activeInHierarchy)
					return false;
				foreach (Camera camera in Camera.allCameras)
				{
					if ((camera.cullingMask & (1 << gameObject.layer)) == 0)
						continue;
					if (GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(camera), bounds))
						return true;
				}
				return false;
			}
		}
	}
}
