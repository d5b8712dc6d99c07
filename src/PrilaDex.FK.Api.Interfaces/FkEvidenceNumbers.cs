using System;

namespace PrilaDex.FK.Api.Interfaces
{
    /// <summary>
    /// Stand-in for the accounting program's (FK) evidence numbers: that program numbers its
    /// documents in its registers, and it is not part of this one, so each request says so.
    /// </summary>
    public class FkEvidenceNumbers : IFkEvidenceNumbers
    {
        public string GetFullEvidenceNumber(int yearId, int documentId) =>
            throw new NotSupportedException("Numery ewidencyjne dokumentów nadaje program finansowo-księgowy, którego tu nie ma.");
    }
}
