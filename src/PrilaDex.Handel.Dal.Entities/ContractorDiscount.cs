// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
namespace PrilaDex.Handel.Dal.Entities
{
    /// <summary>A contractor's discount row (HM.ContractorDiscounts, one per contractor), a percentage.</summary>
    public class ContractorDiscount
    {
        public int ContractorId { get; set; }
        public double Discount { get; set; }
    }
}
