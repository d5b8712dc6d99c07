// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    /// <summary>
    /// The basic form of a contractor that the trade database context names (as Contractor); no
    /// member of it is read yet.
    /// </summary>
    public class ContractorBasic
    {
    }
}
