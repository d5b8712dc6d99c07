// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings (the contractor base views keyed by Id).

namespace PrilaDex.Handel.Core.Interfaces.DTO.Contractors
{
    public class ContractorsBaseShort
    {
        public int Id { get; set; }
    }
}
