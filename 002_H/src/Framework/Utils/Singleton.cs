using UnityEngine;

namespace H.Framework.Utils
{
    /// <summary>
    /// A MonoBehaviour reached through Instance: the one in the scene, else one created on a new
    /// GameObject kept across scene loads.
    /// </summary>
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                // A destroyed instance compares equal to null, so it is looked up again.
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                }

                if (instance == null)
                {
                    GameObject holder = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(holder);
                    instance = holder.AddComponent<T>();
                }

                return instance;
            }
        }
    }
}
