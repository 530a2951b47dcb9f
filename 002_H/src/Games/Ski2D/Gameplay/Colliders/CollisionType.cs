namespace H.Games.Ski2D.Gameplay.Colliders
{
    /// <summary>
    /// What a skier touched.
    /// </summary>
    public enum CollisionType
    {
        Tree,
        Stone,
        Crack,
        Wall,
        Character,
        Ice
    }
}
