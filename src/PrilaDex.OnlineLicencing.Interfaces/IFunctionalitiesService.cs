using PrilaDex.OnlineLicencing.Interfaces.Entities;

namespace PrilaDex.OnlineLicencing.Interfaces
{
    /// <summary>
    /// Tells which functionalities the licence of a module gives.
    /// </summary>
    public interface IFunctionalitiesService
    {
        bool IsModuleFunctionalityAvailable(string moduleLicenceCode, string functionality);

        ModuleFunctionality GetModuleFunctionality(string moduleLicenceCode, string functionality);
    }
}
