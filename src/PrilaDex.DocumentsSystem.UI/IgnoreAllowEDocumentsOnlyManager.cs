using System;
using System.Collections.Generic;

namespace PrilaDex.DocumentsSystem.UI
{
    /// <summary>
    /// The answers given during one import to "save as purchase documents although the issuer has no active
    /// agreement on electronic documents?", by issuer, so that each issuer is asked once per import.
    /// </summary>
    public static class IgnoreAllowEDocumentsOnlyManager
    {
        [ThreadStatic]
        private static Dictionary<Guid, bool> contractorValues;

        /// <summary>The answers by the issuer's (contractor's) identifier.</summary>
        public static Dictionary<Guid, bool> ContractorValues => contractorValues ?? (contractorValues = new Dictionary<Guid, bool>());

        /// <summary>Forgets the answers (a new import asks again).</summary>
        public static void ClearContractorValues() => ContractorValues.Clear();
    }

    /// <summary>One import run: the answers of IgnoreAllowEDocumentsOnlyManager are kept for it and forgotten at its start and end.</summary>
    public sealed class IgnoreAllowEDocumentsOnlyScope : IDisposable
    {
        public IgnoreAllowEDocumentsOnlyScope()
        {
            IgnoreAllowEDocumentsOnlyManager.ClearContractorValues();
        }

        public void Dispose() => IgnoreAllowEDocumentsOnlyManager.ClearContractorValues();
    }
}
