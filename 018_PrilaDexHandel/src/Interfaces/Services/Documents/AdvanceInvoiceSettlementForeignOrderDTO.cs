/*
 * Carries four integer identifiers, DkId, DpId, ZoId and ZpId, for an advance invoice settlement
 * against a foreign order. Each is zero until set.
 */
namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    public class AdvanceInvoiceSettlementForeignOrderDTO
    {
        public int DkId { get; set; }
        public int DpId { get; set; }
        public int ZoId { get; set; }
        public int ZpId { get; set; }
    }
}
