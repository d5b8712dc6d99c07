/*
 * One position's VAT result, identified by NodeId and VatRateId. It carries VAT, net and gross
 * values, plus a second set of those three amounts in the fields ending in PL.
 */
namespace PrilaDex.Handel.Interfaces.DTO.VAT
{
    public class VatCalculationResultPosition
    {
        public int NodeId { get; set; }
        public int VatRateId { get; set; }
        public decimal ValueVat { get; set; }
        public decimal ValueNet { get; set; }
        public decimal ValueGross { get; set; }
        public decimal ValueNetPL { get; set; }
        public decimal ValueGrossPL { get; set; }
        public decimal ValueVatPL { get; set; }
    }
}
