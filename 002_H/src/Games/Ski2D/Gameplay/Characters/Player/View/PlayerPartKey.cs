using System;

namespace H.Games.Ski2D.Gameplay.Characters.Player.View
{
    /// <summary>
    /// Key of a skier's part; a struct, so two keys of one part type are equal.
    /// </summary>
    [Serializable]
    public struct PlayerPartKey
    {
        public PlayerPartType partType;

        public PlayerPartKey(PlayerPartType partType)
        {
            this.partType = partType;
        }
    }
}
