/*
 * Returns a document number text together with an InBuffer flag.
 */
using System;

namespace PrilaDex.Handel.Interfaces.DBO.Documents
{
    [Serializable]
    public class IsDocumentSerieResult
    {
        public string DocNo { get; set; }
        public bool InBuffer { get; set; }
    }
}
