namespace PrilaDex.OnlineLicencing.Interfaces
{
    /// <summary>
    /// A module that the host calls before the program closes.
    /// </summary>
    public interface IDeinitializableModule
    {
        void Deinitialize();
    }
}
