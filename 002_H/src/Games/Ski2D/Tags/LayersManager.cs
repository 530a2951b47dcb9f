using System.Collections.Generic;

namespace H.Games.Ski2D.Tags
{
    /// <summary>
    /// Layer names of the project's layer table, by layer type.
    /// </summary>
    public static class LayersManager
    {
        public static readonly Dictionary<LayersType, string> layers = new Dictionary<LayersType, string>
        {
            { LayersType.Ski, "Ski" },
            { LayersType.TopCollider, "TopCollider" }
        };
    }
}
