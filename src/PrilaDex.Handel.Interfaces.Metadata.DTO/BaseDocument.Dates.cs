// Part of BaseDocument (PrilaDex.Handel.Interfaces.Metadata.DTO): the operation date as its callers
// read it, and whether a contractor is set.
using System;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public partial class BaseDocument
    {
        /// <summary>
        /// The operation date without its time of day; a document without an operation date takes
        /// its issue date.
        /// </summary>
        public virtual DateTime NormalizedOperationDate => (OperationDate.Value ?? IssueDate.Value).GetValueOrDefault().Date;

        /// <summary>True when the document has a contractor (ClearContractor leaves the id empty).</summary>
        public virtual bool IsContractorSet() => ContractorId.Value.HasValue;
    }
}
