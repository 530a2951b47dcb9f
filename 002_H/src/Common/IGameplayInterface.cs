using UnityEngine;

namespace H.Common
{
    /// <summary>
    /// The running game's HUD, as the framework's windows and analytics see it.
    /// </summary>
    public interface IGameplayInterface
    {
        float GetScore();

        void UpdateScore(int score);

        void Hide();

        Font GetGameFont();
    }
}
