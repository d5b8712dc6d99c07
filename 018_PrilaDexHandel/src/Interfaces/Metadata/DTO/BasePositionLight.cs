/*
 * Holds one document position as a flat row of plain fields, plus two reservation lists, for use
 * as a LightDataRow. The static LocalProps array, exposed through Props, names every scalar
 * property one to one: 40 names for 40 properties. The Reservations and ReservationsDelivery lists
 * are left out of it. IsEmpty and ShouldValidateQuantityEqualOrBelow0 are virtual, so a derived
 * position row can change the emptiness test or the quantity-check switch without touching the
 * fields.
 */
using System;
using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class BasePositionLight : LightDataRow
    {

        #region properties

        /// <summary>
        /// Each entry must match a property name below exactly. Adding or renaming a scalar
        /// property without updating this array leaves the name list and the class out of step.
        /// </summary>
        protected static readonly string[] LocalProps = new[]
            {
                "Id",
                "PriceOfSetCalculatedBasedOfElements",
                "OrdinalNumber",
                "NodeId",
                "ParentId",
                "UserOrdinalNumber",
                "DocumentId",
                "OriginalDocumentId",
                "CorrectedDocumentId",
                "CorrectedDocumentShortcut",
                "CorrectedPositionId",
                "Compensation",
                "IsDocumentPosition",
                "IsCorrectedPosition",
                "IsCorrectionPosition",
                "IsNewCorrectPosition",
                "Guid",
                "ProductId",
                "Description",
                "UnitOfMeasurement",
                "EvidenceUnitOfMeasurement",
                "IsSet",
                "IsElementOfSet",
                "NoEditOfSet",
                "CompletedQuantity",
                "Quantity",
                "UnitQuantity",
                "EvidenceQuantity",
                "ConversionFactorUoM",
                "Price",
                "PriceRounding",
                "Value",
                "IsCreatedFromForeignOrder",
                "HasSettelmentDeliveryReservation",
                "IsService",
                "IsMarginService",
                "ReservationType",
                "AccountingPattern",
                "BaseType",
                "ReservationQuantity",
            };

        /// <summary>
        /// Returns the same static array instance on every call. readonly only fixes the reference,
        /// so a caller that writes into an element changes the list for every other user.
        /// </summary>
        public static string[] Props
        {
            get { return LocalProps; }
        }

        public int Id { get; set; }
        public bool PriceOfSetCalculatedBasedOfElements { get; set; }
        public int? OrdinalNumber { get; set; }
        public int NodeId { get; set; }
        public int ParentId { get; set; }
        public string UserOrdinalNumber { get; set; }
        public int DocumentId { get; set; }
        public int OriginalDocumentId { get; set; }
        public int? CorrectedDocumentId { get; set; }
        public string CorrectedDocumentShortcut { get; set; }
        public int CorrectedPositionId { get; set; }
        public int Compensation { get; set; }
        public bool IsDocumentPosition { get; set; }
        public bool IsCorrectedPosition { get; set; }
        public bool IsCorrectionPosition { get; set; }
        public bool IsNewCorrectPosition { get; set; }
        public Guid Guid { get; set; }
        public int ProductId { get; set; }
        public string Description { get; set; }
        public string UnitOfMeasurement { get; set; }
        public string EvidenceUnitOfMeasurement { get; set; }
        public bool IsSet { get; set; }
        public bool IsElementOfSet { get; set; }
        public bool NoEditOfSet { get; set; }
        public decimal CompletedQuantity { get; set; }
        public decimal Quantity { get; set; }
        public decimal UnitQuantity { get; set; }
        public decimal EvidenceQuantity { get; set; }
        public decimal ConversionFactorUoM { get; set; }
        public decimal Price { get; set; }
        public short PriceRounding { get; set; }
        public decimal Value { get; set; }
        public bool IsCreatedFromForeignOrder { get; set; }
        public bool HasSettelmentDeliveryReservation { get; set; }
        public bool IsService { get; set; }
        public bool IsMarginService { get; set; }
        public int ReservationType { get; set; }
        public string AccountingPattern { get; set; }

        /// <summary>
        /// These two lists are not named in LocalProps. Any code driven only by Props never sees
        /// them, and nothing here initialises them, so they stay null until set.
        /// </summary>
        public List<ReservationLight> Reservations { get; set; }
        public List<ReservationDeliveryLight> ReservationsDelivery { get; set; }

        public int BaseType { get; set; }
        public decimal ReservationQuantity { get; set; }
        #endregion properties
        #region methods
        /// <summary>
        /// Every one of the six checks must hold for a true result. For example, ProductId 0, IsSet
        /// and IsElementOfSet false, Description null or "", Quantity 0 and Price 0 gives true. The
        /// same row with Price 5 gives false, and so does a set header with no product, because
        /// IsSet is true.
        /// </summary>
        public virtual bool IsEmpty()
        {
            return ProductId == 0 && !IsSet && !IsElementOfSet && string.IsNullOrEmpty(Description) && Quantity == 0m && Price == 0;
        }

        /// <summary>
        /// The base row always answers true. A derived row that must allow zero or negative
        /// quantities overrides this rather than changing the callers.
        /// </summary>
        public virtual bool ShouldValidateQuantityEqualOrBelow0()
        {
            return true;
        }

        #endregion methods
    }
}
