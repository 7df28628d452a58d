// Stand-in for Unity's Material (UnityEngine): a shader and its named colour, float, vector and texture properties.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		private Dictionary<string, Color> _colors = new Dictionary<string, Color>();
		private Dictionary<string, float> _floats = new Dictionary<string, float>();
		private Dictionary<string, Vector4> _vectors = new Dictionary<string, Vector4>();
		private Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
		private Material _owner;
		private int _renderQueue = -1;

		public Shader shader { get; set; }

		public Material(Shader shader)
		{
			this.shader = shader;
			_owner = this;
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			_renderQueue = source._renderQueue;
			_colors = new Dictionary<string, Color>(source._colors);
			_floats = new Dictionary<string, float>(source._floats);
			_vectors = new Dictionary<string, Vector4>(source._vectors);
			_textures = new Dictionary<string, Texture>(source._textures);
			_owner = this;
		}

		public Material()
			: this(Shader.Find("Diffuse"))
		{
		}

		// An Instantiate'd copy (memberwise) gets property tables of its own before its first change.
		private void Own()
		{
			if (_owner == this)
				return;
			_colors = new Dictionary<string, Color>(_colors);
			_floats = new Dictionary<string, float>(_floats);
			_vectors = new Dictionary<string, Vector4>(_vectors);
			_textures = new Dictionary<string, Texture>(_textures);
			_owner = this;
		}

		public int renderQueue
		{
			get { return _renderQueue >= 0 ? _renderQueue : (shader != null ? shader.renderQueue : 2000); }
			set { _renderQueue = value; }
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public Vector2 mainTextureOffset
		{
			get { return GetTextureOffset("_MainTex"); }
			set { SetTextureOffset("_MainTex", value); }
		}

		public Vector2 mainTextureScale
		{
			get { return GetTextureScale("_MainTex"); }
			set { SetTextureScale("_MainTex", value); }
		}

		public bool HasProperty(string propertyName)
		{
			// Only properties already set on this material count here. Unity's HasProperty asks
			// the shader, so for a new material Unity can answer true where this stub answers
			// false.
			return _colors.ContainsKey(propertyName) || _floats.ContainsKey(propertyName) || _vectors.ContainsKey(propertyName)
				|| _textures.ContainsKey(propertyName);
		}

		public void SetColor(string propertyName, Color value) { Own(); _colors[propertyName] = value; }

		public Color GetColor(string propertyName)
		{
			Color value;
			return _colors.TryGetValue(propertyName, out value) ? value : Color.white;
		}

		public void SetFloat(string propertyName, float value) { Own(); _floats[propertyName] = value; }

		public float GetFloat(string propertyName)
		{
			float value;
			return _floats.TryGetValue(propertyName, out value) ? value : 0f;
		}

		public void SetInt(string propertyName, int value) { SetFloat(propertyName, value); }
		public int GetInt(string propertyName) { return (int)GetFloat(propertyName); }

		public void SetVector(string propertyName, Vector4 value) { Own(); _vectors[propertyName] = value; }

		public Vector4 GetVector(string propertyName)
		{
			Vector4 value;
			return _vectors.TryGetValue(propertyName, out value) ? value : Vector4.zero;
		}

		public void SetTexture(string propertyName, Texture value) { Own(); _textures[propertyName] = value; }

		public Texture GetTexture(string propertyName)
		{
			Texture value;
			return _textures.TryGetValue(propertyName, out value) ? value : null;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
			Vector4 st = GetTextureST(propertyName);
			SetVector(propertyName + "_ST", new Vector4(st.x, st.y, offset.x, offset.y));
		}

		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector4 st = GetTextureST(propertyName);
			return new Vector2(st.z, st.w);
		}

		public void SetTextureScale(string propertyName, Vector2 scale)
		{
			Vector4 st = GetTextureST(propertyName);
			SetVector(propertyName + "_ST", new Vector4(scale.x, scale.y, st.z, st.w));
		}

		public Vector2 GetTextureScale(string propertyName)
		{
			Vector4 st = GetTextureST(propertyName);
			return new Vector2(st.x, st.y);
		}

		// Unity keeps a texture's tiling and offset in the "<name>_ST" vector (scale x, y, offset x, y).
		private Vector4 GetTextureST(string propertyName)
		{
			Vector4 value;
			return _vectors.TryGetValue(propertyName + "_ST", out value) ? value : new Vector4(1f, 1f, 0f, 0f);
		}
	}
}
