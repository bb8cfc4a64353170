// Stand-in for the Unity engine (UnityEngine): LayerMask, plain and working; see README.
using System;

namespace UnityEngine
{
    /// <summary>A bit mask of layers, as Unity's LayerMask.</summary>
    [Serializable]
    public struct LayerMask
    {
        private int m_Mask;

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }
    }
}
