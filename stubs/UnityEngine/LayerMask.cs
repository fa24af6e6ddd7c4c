// Part of the engine stand-in (UnityEngine): layer bit masks. The engine's built-in layers keep their numbers; a
// project layer (its names live in the engine's project settings, not shipped) gets the next free user layer, 8 to 31.
using System.Collections.Generic;

namespace UnityEngine {
	public struct LayerMask {
		static readonly List<string> s_Names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

		int m_Mask;

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int (LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask (int intVal) { LayerMask m = new LayerMask (); m.m_Mask = intVal; return m; }

		public static int NameToLayer (string layerName)
		{
			if (string.IsNullOrEmpty (layerName))
				return -1;
			lock (s_Names) {
				int layer = s_Names.IndexOf (layerName);
				if (layer >= 0)
					return layer;
				if (s_Names.Count >= 32)
					return -1;
				s_Names.Add (layerName);
				return s_Names.Count - 1;
			}
		}

		public static int GetMask (params string[] layerNames)
		{
			int mask = 0;
			foreach (string name in layerNames) {
				int layer = NameToLayer (name);
				if (layer >= 0)
					mask |= 1 << layer;
			}
			return mask;
		}
	}
}
