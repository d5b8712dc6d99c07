/*
 * Flat row for a foreign-orders card index, with document identity, gross, net and VAT amounts,
 * currency, contractor, receiver, delivery address, catalog and kind fields; no logic.
 */
using PrilaDex.Common.Interfaces.Attributes;
using System;

namespace PrilaDex.Handel.Interfaces.DTO.Orders
{
    public class ForeignOrderCardIndexDTO
    {
        public int Id { get; set; }

        public string Tag { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        public string Sequence { get; set; }

        public string DocumentType { get; set; }

        public DateTime? Date { get; set; }

        /// <summary>
        /// Brutto and BruttoAmount are separate values set by whoever fills the row; nothing here
        /// derives one from the other, and the same holds for Netto and NettoAmount.
        /// </summary>
        public double Brutto { get; set; }
        public double BruttoAmount { get; set; }

        public double ValueVat { get; set; }

        /// <summary>
        /// A plain string with no rate beside it, so no amount in this row is converted.
        /// </summary>
        public string Currency { get; set; }

        public string ContractorCode { get; set; }

        public string ContractorName { get; set; }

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

        public string KHNip { get; set; }

        public string ShortcutAddressOfDelivery { get; set; }

        public string PlaceOfDelivery { get; set; }

        public string PostCodeDelivery { get; set; }

        public string AddressOfDelivery { get; set; }

        public string CountryDelivery { get; set; }


        /// <summary>
        /// CatalogPath and KindName are the only properties here with marker attributes, so any
        /// code that locates catalog and kind columns through those attributes finds exactly these
        /// two.
        /// </summary>
        [CardIndexCatalogNameProperty]
        public string CatalogPath { get; set; }

        [CardIndexKindProperty]
        public string KindName { get; set; }

        public string StatusMig { get; set; }

        public bool UseAdvanceInvoice { get; set; }
    }
}
