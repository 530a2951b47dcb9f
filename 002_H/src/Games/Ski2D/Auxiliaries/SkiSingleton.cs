using UnityEngine;

namespace H.Games.Ski2D.Auxiliaries
{
    /// <summary>
    /// Gives the one component of type T that the game scene holds; it is found on first use and
    /// found again once the cached one is destroyed, for example after a scene reload.
    /// </summary>
    public class SkiSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        /// <summary>
        /// Returns null while the scene holds no such component.
        /// </summary>
        public static T GetInstance()
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }

            return instance;
        }
    }
}
