// Stand-in for UnityEngine.LayerMask (engine): the project's layer names map to fixed numbers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        private static readonly List<string> Names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        [SerializeField] private int m_Mask;

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        // Names not known yet get the next free layer number, so each name keeps one layer for the run.
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            int i = Names.IndexOf(layerName);
            if (i >= 0) return i;
            if (Names.Count >= 32) return -1;
            Names.Add(layerName);
            return Names.Count - 1;
        }

        public static string LayerToName(int layer) { return layer >= 0 && layer < Names.Count ? Names[layer] : ""; }

        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
            return m;
        }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int v) { return new LayerMask { m_Mask = v }; }
    }
}
