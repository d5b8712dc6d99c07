/*
 * Flat record of one purchase document for a card index listing, with no logic or validation. The
 * attributes on CatalogPath and KindName tag those two properties as the catalog name and the kind
 * of the card index entry.
 */
using System;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.Attributes;

namespace PrilaDex.Forte.Handel.Purchase.Interfaces.DTO
{
    public class PurchaseCardIndexDTO
    {
        public int Id { get; set; }
        public string Tag { get; set; }
        public string SageConnectStatus { get; set; }
        public bool IsIssuedByBuyer { get; set; }
        public string Code { get; set; }

        public short Type { get; set; } // Typ: 0-FZ, 1-PW 
        public string TypeDoc { get; set; }
        public string NumberForeign { get; set; }
        public string NameDok { get; set; }
        public string SeriesDoc { get; set; }
        /// <summary>
        /// Nullable, so an unset document date stays null instead of DateTime.MinValue.
        /// </summary>
        public DateTime? DateDoc { get; set; }
        public DateTime? DateDocForeign { get; set; }
        public string StatusKsef { get; set; }
        public DateTime? DataWystawieniaKsef { get; set; }
        public string NumberKsef { get; set; }
        public Guid? GuidKsef { get; set; }
        /// <summary>
        /// Value and ValueBrutto are independent doubles. Nothing here derives one from the other
        /// or converts either by Currency.
        /// </summary>
        public double Value { get; set; }
        public double ValueBrutto { get; set; }
        public string Currency { get; set; }
        public string KhCode { get; set; }
        public string KhName { get;  set; }
        public string KHNip { get; set; }
        public string DepartmentCode { get;  set; }
        public string PersonCode { get; set; }
        public string Description { get; set; }

        [CardIndexCatalogNameProperty]
        public string CatalogPath { get; set; }

        [CardIndexKindProperty]
        public string KindName { get; set; }

        public string SupplierCode { get; set; }

        public DateTime? DatePayment { get; set; }

        public string Export { get; set; }

        public string Correction { get; set; }

        public string Buffer { get; set; }

        public string StatusPayoff { get; set; }

        public string SettledInWarehouse { get; set; }

        /// <summary>
        /// Active and Cancelled are set separately, so the class itself allows both to be true at
        /// once.
        /// </summary>
        public bool Active { get; set; }

        public bool Cancelled { get; set; }

        public string InvoiceKind { get; set; }
        public string DocRepository { get; set; }

        /// <summary>
        /// These three dates are nullable and independent of DateDoc. No order between them is
        /// enforced.
        /// </summary>
        public DateTime? PurchaseDate { get; set; }
        public DateTime? ReceiptDate { get; set; }
        public DateTime? InRegisterDate { get; set; }
        public string StatusMig { get; set; }
        public bool IsSmeProcedure { get; set; }

    }
}
