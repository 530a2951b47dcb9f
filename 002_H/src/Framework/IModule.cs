namespace H.Framework
{
    /// <summary>
    /// A framework module that sets itself up on first use.
    /// </summary>
    public interface IModule
    {
        void InitializeModule();
    }
}
