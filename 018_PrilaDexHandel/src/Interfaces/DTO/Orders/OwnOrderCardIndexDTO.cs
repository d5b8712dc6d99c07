/*
 * Flat row for an own-orders card index; it matches ForeignOrderCardIndexDTO except that VAT is
 * named Vat rather than ValueVat and there are no delivery-address or UseAdvanceInvoice fields. It
 * has no logic.
 */
using PrilaDex.Common.Interfaces.Attributes;
using System;

namespace PrilaDex.Handel.Interfaces.DTO.Orders
{
    public class OwnOrderCardIndexDTO
    {
        public int Id { get; set; }

        public string Tag { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        public string Sequence { get; set; }

        public string DocumentType { get; set; }

        public DateTime? Date { get; set; }

        public double Brutto { get; set; }

        /// <summary>
        /// A double like Brutto and Netto; code that maps both order rows must read Vat here and
        /// ValueVat on the foreign row.
        /// </summary>
        public double Vat { get; set; }

        public double BruttoAmount { get; set; }

        public string Currency { get; set; }

        public string ContractorCode { get; set; }

        public string ContractorName { get; set; }

        public string KHNip { get; set; }

        public string Department { get; set; }

        public string CreatorCode { get; set; }

        public string Description { get; set; }

        public string ReceiverCode { get; set; }

        public string ReceiverName { get; set; }

        public DateTime? DueDate { get; set; }

        public string Buffer { get; set; }

        public string SettlementState { get; set; }

        public bool IsActive { get; set; }

        public string DocumentStatusInRepository { get; set; }

        public double Netto { get; set; }

        public double NettoAmount { get; set; }

        public int UserId { get; set; }

        /// <summary>
        /// The catalog and kind marker attributes sit on the same two properties as on the
        /// foreign-order row.
        /// </summary>
        [CardIndexCatalogNameProperty]
        public string CatalogPath { get; set; }

        [CardIndexKindProperty]
        public string KindName { get; set; }

        public string StatusMig { get; set; }
    }
}
