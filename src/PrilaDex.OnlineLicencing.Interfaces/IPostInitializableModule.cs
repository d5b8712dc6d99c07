namespace PrilaDex.OnlineLicencing.Interfaces
{
    /// <summary>
    /// A module that the host calls once all modules are initialized.
    /// </summary>
    public interface IPostInitializableModule
    {
        void PostInitialize();
    }
}
