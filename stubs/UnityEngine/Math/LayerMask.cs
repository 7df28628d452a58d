// Stand-in for Unity's LayerMask (UnityEngine): a bit mask of layers, with the project's layer table.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct LayerMask
	{
		// Unity's built-in layers, then the game's own layers (named in src/, e.g. Assets/Scripts/Layers.cs) from 8 on.
		private static readonly string[] _layerNames = new string[]
		{
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"Fence", "StrikeZone", "Baseball", "AvoidPitch", "HitByPitch", "Fielder", "BakedLight",
			"RenderedMainCamera", "RenderedFirstBaseCamera", "RenderedThirdBaseCamera",
			"BakedLight_RenderedMainCamera", "BakedLight_RenderedFirstBaseCamera", "BakedLight_RenderedThirdBaseCamera",
			"UIForeground", "UIBackgroundLayer",
		};

		private int _mask;

		public int value { get { return _mask; } set { _mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask._mask; }

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask;
			mask._mask = intVal;
			return mask;
		}

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName))
				return -1;
			return Array.IndexOf(_layerNames, layerName);
		}

		public static string LayerToName(int layer)
		{
			if (layer < 0 || layer >= _layerNames.Length)
				return "";
			return _layerNames[layer];
		}

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string name in layerNames)
			{
				int layer = NameToLayer(name);
				if (layer != -1)
					mask |= 1 << layer;
			}
			return mask;
		}
	}
}
