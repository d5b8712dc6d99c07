/*
 * Records that a settling document, identified by id, number, date and base type, covered a
 * quantity of one foreign order position under a given settlement id.
 */
using System;

namespace PrilaDex.Handel.Interfaces.DBO.Documents
{
    public class ForeignOrderPositionSettlementDBO
    {

        public int SettlementId { get; set; }

        public int OrderPositionId { get; set; }

        public decimal Quantity { get; set; }

        public DateTime DocumentDate { get; set; }

        public string DocumentNumber { get; set; }

        public int DocumentId { get; set; }

        public short DocumentBaseType { get; set; }
    }
}
