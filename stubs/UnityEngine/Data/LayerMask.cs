// Stand-in for Unity's LayerMask: a bit mask of layers, plus the table of layer names.
using System.Collections.Generic;

namespace UnityEngine {
	public struct LayerMask {
		int m_Mask;

		// Unity's built-in layers 0..5; the project's own layers (8..31) are given out in the order they are first named,
		// since there are no project settings here.
		static readonly List<string> s_layerNames = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

		public int value {
			get { return m_Mask; }
			set { m_Mask = value; }
		}

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) {
			LayerMask mask;
			mask.m_Mask = intVal;
			return mask;
		}

		// The layer index of a name, or -1 when the name is empty or all 32 layers are taken.
		public static int NameToLayer(string layerName) {
			if (string.IsNullOrEmpty(layerName)) return -1;
			lock (s_layerNames) {
				int index = s_layerNames.IndexOf(layerName);
				if (index >= 0) return index;
				if (s_layerNames.Count >= 32) return -1;
				s_layerNames.Add(layerName);
				return s_layerNames.Count - 1;
			}
		}
	}
}
