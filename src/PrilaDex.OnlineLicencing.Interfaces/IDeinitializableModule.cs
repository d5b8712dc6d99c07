namespace PrilaDex.OnlineLicencing.Interfaces
{
    /// <summary>
    /// A module that the host calls when it unloads the modules (the program closes or the company
    /// changes).
    /// </summary>
    public interface IDeinitializableModule
    {
        void Deinitialize();
    }
}
