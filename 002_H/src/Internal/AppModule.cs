namespace H.Internal
{
    /// <summary>
    /// App store links.
    /// </summary>
    public class AppModule
    {
        private const string STORE_URL = "https://play.google.com/store/apps/details?id=";

        /// <summary>
        /// The store page of the app with the given bundle identifier.
        /// </summary>
        public string GetAppURL(string bundle)
        {
            return STORE_URL + bundle;
        }
    }
}
