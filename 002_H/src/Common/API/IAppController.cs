using UnityEngine.Events;

namespace H.Common.API
{
    /// <summary>
    /// App start, init and end, and the sign-in that the common controllers wait for.
    /// </summary>
    public interface IAppController
    {
        UnityAction OnAppStart { get; set; }

        UnityAction OnAppEnd { get; set; }

        UnityAction OnAppInit { get; set; }

        /// <summary>
        /// Raised when the player is signed in.
        /// </summary>
        UnityAction OnSignInCompleted { get; set; }

        void AppStart();

        void AppEnd();

        void InitApp();

        bool IsInGameScene();
    }
}
