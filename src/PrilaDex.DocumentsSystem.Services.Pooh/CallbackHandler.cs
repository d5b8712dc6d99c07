using System.Collections.Generic;
using System.Text.RegularExpressions;
using PrilaDex.DocumentsSystem.Services.DataSet;
using PrilaDex.Puchatek.AppClient;
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem.Services.Pooh
{
    /// <summary>
    /// What the exchange portal client asks of the program: its own configuration, kept for the logged user as one
    /// configuration entity, and the company's contractors with a valid tax number.
    /// </summary>
    internal class CallbackHandler : ICallbackHandler
    {
        private const string ConfigCode = "FortePoohService.ClientConfig";

        public IDictionary<string, string> LoadConfig()
        {
            bool exists;
            Dictionary<string, string> config = null;
            if (FConfig.EntityExists(ConfigCode, ConfigEntryScope.User, out exists).Success && exists)
                FConfig.GetEntityValue(ConfigCode, ConfigEntryScope.User, out config);
            return config ?? new Dictionary<string, string>();
        }

        public void SaveConfig(IDictionary<string, string> config)
        {
            CResult.Verify(FConfig.SetEntityValue(ConfigCode, new Dictionary<string, string>(config ?? new Dictionary<string, string>()), ConfigEntryScope.User));
            CResult.Verify(FConfig.SaveConfig(ConfigEntryScope.User));
        }

        /// <summary>Each tax number once, as ten digits, with the first contractor's name.</summary>
        public List<ContractorRequest> GetAllContractors()
        {
            var requests = new List<ContractorRequest>();
            var nips = new HashSet<string>();
            var set = new RepositoryContractorsDataSet();
            if (DALFExec.ExecuteCmd(new CDALRequest(set.Contractors, new List<ICondition>(), null, null, null)).Success)
            {
                foreach (RepositoryContractorsDataSet.ContractorsRow row in set.Contractors.Rows)
                {
                    if (row.IsNull(set.Contractors.NIPColumn))
                        continue;
                    string nip = Regex.Replace(row.NIP, "[^0-9]", "");
                    if (Regex.IsMatch(nip, "^[0-9]{10}$") && nips.Add(nip))
                        requests.Add(new ContractorRequest { NIP = nip, FriendlyName = row.Name });
                }
            }
            return requests;
        }
    }
}
