namespace H.Internal
{
    /// <summary>
    /// Entry point to the framework's internal modules.
    /// </summary>
    public static class HInternal
    {
        private static H.Internal.Save.InternalSaveModule save;
        private static AppModule app;

        public static H.Internal.Save.InternalSaveModule Save
        {
            get { return save ?? (save = new H.Internal.Save.InternalSaveModule()); }
        }

        public static AppModule App
        {
            get { return app ?? (app = new AppModule()); }
        }

        /// <summary>
        /// The same windows module as HFramework.Windows.
        /// </summary>
        public static H.Framework.Windows.WindowsModule Windows
        {
            get { return H.Framework.HFramework.Windows; }
        }
    }
}
