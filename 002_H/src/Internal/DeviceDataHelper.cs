namespace H.Internal
{
    /// <summary>
    /// Device values the app controller records at start.
    /// </summary>
    public static class DeviceDataHelper
    {
        public static string DeviceID { get; set; }

        public static string ApplicationIdentifier { get; set; }
    }
}
