/*
 * Reports two flags for a document number lookup: Exist and InBuffer.
 */
using System;

namespace PrilaDex.Handel.Interfaces.DBO.Documents
{
    [Serializable]
    public class IsDocumentNoResult
    {
        public bool Exist { get; set; }

        public bool InBuffer { get; set; }
    }
}
