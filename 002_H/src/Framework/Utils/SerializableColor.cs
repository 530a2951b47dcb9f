using System;
using UnityEngine;

namespace H.Framework.Utils
{
    /// <summary>
    /// A color that serializes as plain r, g, b, a fields and converts to a Color.
    /// </summary>
    [Serializable]
    public class SerializableColor
    {
        public float r;
        public float g;
        public float b;
        public float a = 1f;

        public static implicit operator Color(SerializableColor color)
        {
            return new Color(color.r, color.g, color.b, color.a);
        }
    }
}
