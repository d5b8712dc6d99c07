using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.Enums;

namespace PrilaDex.FK.Api.BusinessLayer.DTO
{
    /// <summary>Telemetry of the last twelve months: the period covered and the number of documents per register type.</summary>
    public class DocumentTransactionKindCountDTO
    {
        public DocumentTransactionKindCountDTO(Dictionary<string, string> period, Dictionary<RegisterType, int> registerTypeCount)
        {
            Period = period;
            RegisterTypeCount = registerTypeCount;
        }

        public Dictionary<string, string> Period { get; }
        public Dictionary<RegisterType, int> RegisterTypeCount { get; }
    }
}
