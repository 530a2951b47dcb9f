using System;

namespace H.Framework.Auth
{
    /// <summary>
    /// The signed-in player: this device's user id, and the Facebook user id once connected.
    /// </summary>
    [Serializable]
    public class AuthUser
    {
        public string uid;
        public string facebookId;
    }
}
