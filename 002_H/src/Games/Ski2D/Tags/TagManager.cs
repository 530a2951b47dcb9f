using System.Collections.Generic;

namespace H.Games.Ski2D.Tags
{
    /// <summary>
    /// Tag names of the project's tag table, by tag type.
    /// </summary>
    public static class TagManager
    {
        public static readonly Dictionary<TagType, string> tags = new Dictionary<TagType, string>
        {
            { TagType.IceTrail, "IceTrail" }
        };
    }
}
