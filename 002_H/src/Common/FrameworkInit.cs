using UnityEngine;
using H.Common;
using H.Framework.Utils;

namespace H.Common
{
    /// <summary>
    /// Class that handles initialization of the Framework in the first scene.
    /// </summary>
    [RequireComponent(typeof(DontDestroyOnLoad))]
    public class FrameworkInit : MonoBehaviour
    {
        void Start()
        {
            // Runs once in the first scene, and DontDestroyOnLoad keeps this object alive across
            // scene loads.
            HCommon.App.InitApp();
        }

    }
}
