namespace PrilaDex.OnlineLicencing.Interfaces.Entities
{
    /// <summary>
    /// Records which functionalities of which modules are in use.
    /// </summary>
    public interface IFunctionalitiesUseManager
    {
        void RegisterModuleFunctionalityUse(string moduleCode, string functionalityCode);

        bool IsModuleFunctionalityInUse(string moduleCode, string functionalityCode);
    }
}
