// Stand-in for the Unity engine API (UnityEngine.Bounds): axis-aligned box.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Bounds : IEquatable<Bounds>
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private Vector3 m_Extent;

        public Bounds(Vector3 center, Vector3 size) { m_Center = center; m_Extent = size * 0.5f; }

        /// <summary>
        /// Read-only here; Unity's Bounds.center can also be assigned.
        /// </summary>
        public Vector3 center => m_Center;
        public Vector3 size { get => m_Extent * 2f; set => m_Extent = value * 0.5f; }
        public Vector3 min => m_Center - m_Extent;
        public Vector3 max => m_Center + m_Extent;

        public void SetMinMax(Vector3 mn, Vector3 mx) { m_Extent = (mx - mn) * 0.5f; m_Center = mn + m_Extent; }
        public void Encapsulate(Vector3 p) => SetMinMax(Vector3.Min(min, p), Vector3.Max(max, p));

        public bool Equals(Bounds o) => m_Center.Equals(o.m_Center) && m_Extent.Equals(o.m_Extent);
        public override bool Equals(object o) => o is Bounds b && Equals(b);
        public override int GetHashCode() => HashCode.Combine(m_Center, m_Extent);
        public override string ToString() => "Center: " + m_Center + ", Extents: " + m_Extent;
    }
}
