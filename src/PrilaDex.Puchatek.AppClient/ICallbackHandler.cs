
/*
 * Supplied by the host program: a string-keyed settings store that the service reads and writes
 * around each history check, and the program's contractors.
 */
namespace PrilaDex.Puchatek.AppClient
{
    public interface ICallbackHandler
    {
        System.Collections.Generic.IDictionary<string, string> LoadConfig();
        void SaveConfig(System.Collections.Generic.IDictionary<string, string> config);
        System.Collections.Generic.List<PrilaDex.Puchatek.AppClient.ContractorRequest> GetAllContractors();
    }
}
