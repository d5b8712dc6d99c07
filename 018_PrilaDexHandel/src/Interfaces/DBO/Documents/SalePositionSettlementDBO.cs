/*
 * Records that a settling document, given by id, number, date and base type, covered a quantity of
 * one sale position under a settlement id.
 */
using System;

namespace PrilaDex.Handel.Interfaces.DBO.Documents
{
    public class SalePositionSettlementDBO
    {
        public int SettlementId { get; set; }

        public int SalePositionId { get; set; }

        public decimal Quantity { get; set; }

        public DateTime DocumentDate { get; set; }

        public string DocumentNumber { get; set; }

        public int DocumentId { get; set; }

        public short DocumentBaseType { get; set; }
    }
}
