namespace H.Games.Ski2D.Auxiliaries
{
    /// <summary>
    /// Math helpers of the game.
    /// </summary>
    public static class Mathematica
    {
        /// <summary>
        /// Rolls a random number from 0 to outOf and returns true when it falls below chance, so a
        /// chance of 25 out of 100 passes a quarter of the rolls; 0 never passes.
        /// </summary>
        public static bool IsInRandomRoll(float chance, float outOf = 100f)
        {
            return UnityEngine.Random.Range(0f, outOf) < chance;
        }
    }
}
