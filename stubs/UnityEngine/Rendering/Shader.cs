// Stand-in for Unity's Shader (UnityEngine): a named shader; Find hands out one Shader object per name.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		private static readonly Dictionary<string, Shader> _byName = new Dictionary<string, Shader>();
		private static readonly Dictionary<string, int> _propertyIds = new Dictionary<string, int>();

		public int renderQueue { get; set; } = 2000;

		public static Shader Find(string name)
		{
			Shader shader;
			if (!_byName.TryGetValue(name, out shader) || shader == null)
			{
				shader = new Shader();
				shader.name = name;
				_byName[name] = shader;
			}
			return shader;
		}

		public static int PropertyToID(string name)
		{
			int id;
			if (!_propertyIds.TryGetValue(name, out id))
			{
				id = _propertyIds.Count + 1;
				_propertyIds[name] = id;
			}
			return id;
		}
	}
}
