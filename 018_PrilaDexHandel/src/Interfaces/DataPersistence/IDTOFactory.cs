namespace PrilaDex.Handel.Interfaces.DataPersistence
{
    /// <summary>
    /// Interface for class, which create DTOs for Business Layer.
    /// It is Abstract Factory - AF
    /// </summary>
    /// <typeparam name="T">Identifer for Business Layer entity.</typeparam>
    public interface IDTOFactory<out T>
    {
        T CreateNew();
    }

    /// <summary>
    /// Saves the current document and returns the legacy status code.
    /// </summary>
    public interface IDocStorageService
    {
        int TrySaveDocument();
    }
}
