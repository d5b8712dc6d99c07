/*
 * Builds advance-invoice sale positions from foreign order positions. The dropdown path loads a
 * foreign order's positions through the related-foreign-order repository and marks each as used or
 * not, using the sale document's own positions and the settlement entries. It then wraps each one
 * with its VAT rate name and product shortcut for display. The fill path takes one foreign order
 * position, either looked up by id, copied from a metadata object or given as a ready DTO, and
 * limits its amounts by what remains to settle and by an optional document maximum. The result is
 * written into the sale position together with a single RelationZp link back to the source, and
 * both other fill overloads delegate to the five-argument overload that holds this logic.
 */
namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using PrilaDex.Common.Metadata.API.Services;
    using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
    using PrilaDex.Handel.Dal;
    using PrilaDex.Handel.Interfaces.DTO.Positions;
    using PrilaDex.Handel.Interfaces.Metadata.DTO;
    using PrilaDex.Handel.Interfaces.Metadata.Repositories;
    using IProductRepository = PrilaDex.Handel.Interfaces.Metadata.Repositories.IProductRepository;
    using PrilaDex.Handel.Interfaces.Repositories.Sales;
    using PrilaDex.Handel.Interfaces.Services.Documents;

    /// <summary>
    /// Implementation of IAdvanceInvoicePositionsService.
    /// </summary>
    public class AdvanceInvoicePositionsService : IAdvanceInvoicePositionsService
    {
        /// <summary>
        /// Price calculation service.
        /// </summary>
        private readonly IPriceCalculationService priceCalculationService;

        /// <summary>
        /// VAT rates repository.
        /// </summary>
        private readonly IVatRatesRepository vatRatesRepository;

        /// <summary>
        /// Sale document repository.
        /// </summary>
        private readonly ISaleDocumentRepository saleDocumentRepository;

        /// <summary>
        /// Trade DbContext factory.
        /// </summary>
        private readonly ITradeDbContextFactory tradeDbContextFactory;

        /// <summary>
        /// Foreign order document repository.
        /// </summary>
        private readonly IRelatedForeignOrderRepository relatedForeignOrderRepository;

        /// <summary>
        /// Product repository.
        /// </summary>
        private readonly IProductRepository productRepository;

        /// <summary>
        /// Relations repository.
        /// </summary>
        private readonly IAdvanceInvoiceSettlementForeignOrderRepository relationsRepository;

        /// <summary>
        /// Initializes a new instance of the <see cref="AdvanceInvoicePositionsService"/> class.
        /// </summary>
        /// <param name="priceCalculationService">Price calculation service.</param>
        /// <param name="vatRatesRepository">VAT rates repository.</param>
        /// <param name="saleDocumentRepository">Sale document repository.</param>
        /// <param name="tradeDbContextFactory">Trade DbContext factory.</param>
        /// <param name="relatedForeignOrderRepository">Foreign order document repository.</param>
        /// <param name="productRepository">Product repository.</param>
        /// <param name="relationsRepository">Relations repository.</param>
        public AdvanceInvoicePositionsService(IPriceCalculationService priceCalculationService, IVatRatesRepository vatRatesRepository, ISaleDocumentRepository saleDocumentRepository, ITradeDbContextFactory tradeDbContextFactory, IRelatedForeignOrderRepository relatedForeignOrderRepository, IProductRepository productRepository, IAdvanceInvoiceSettlementForeignOrderRepository relationsRepository)
        {
            // Dependencies are stored as given without null checks, so a missing one fails only
            // when a method that uses it runs.
            this.priceCalculationService = priceCalculationService;
            this.vatRatesRepository = vatRatesRepository;
            this.saleDocumentRepository = saleDocumentRepository;
            this.tradeDbContextFactory = tradeDbContextFactory;
            this.relatedForeignOrderRepository = relatedForeignOrderRepository;
            this.productRepository = productRepository;
            this.relationsRepository = relationsRepository;
        }

        /// <summary>
        /// Gets related foreign order positions.
        /// </summary>
        /// <param name="foreignOrderDocumentId">Foreign order document system ID.</param>
        /// <param name="foreignOrderPositionId">Foreign order position system ID.</param>
        /// <param name="saleDocumentId">Sale document ID.</param>
        /// <returns>List with foreign order positions.</returns>
        private IList<ReleatedForeignOrderPositionDto> GetRelatedForeignOrderPositions(int foreignOrderDocumentId, int? foreignOrderPositionId, int? saleDocumentId)
        {
            // Both optional filters are forwarded unchanged. The public overload passes null for
            // both, and the single-position fill passes the sale position's linked foreign order
            // position id.
            return this.relatedForeignOrderRepository.GetRelatedForeignOrderPositions(foreignOrderDocumentId, foreignOrderPositionId, saleDocumentId);
        }

        /// <summary>
        /// Gets related foreign order positions.
        /// </summary>
        /// <param name="foreignOrderDocumentId">Foreign order document system ID.</param>
        /// <returns>List with foreign order positions.</returns>
        public IList<ReleatedForeignOrderPositionDto> GetRelatedForeignOrderPositions(int foreignOrderDocumentId)
        {
            return this.GetRelatedForeignOrderPositions(foreignOrderDocumentId, null, null);
        }

        /// <summary>
        /// Gets related foreign order positions for foreign order dropdown.
        /// </summary>
        /// <param name="doc">Sale document.</param>
        /// <returns>List of items.</returns>
        public IList<RelatedForeignOrderPosition> GetRelatedForeignOrderPositionsForDropdown(Handel.Interfaces.Metadata.DTO.SaleDocument doc)
        {
            // Reads Value directly, so the document must carry a related foreign order id. Zero
            // means no foreign order is linked and returns an empty list without querying the
            // repository.
            int foreignOrderDocumentId = doc.RelatedForeignOrderDocumentId.Value;
            if (foreignOrderDocumentId == 0)
            {
                return new List<RelatedForeignOrderPosition>(); // return list - we don't have specified id
            }

            IList<ReleatedForeignOrderPositionDto> relatedForeignOrderPositions;
            
            // A document is treated as a correction when it points to a foreign order version (id
            // above zero) or has its correction flag set. Only then is its own id passed to the
            // repository as the sale document filter.
            if (doc.RelatedForeignOrderVersionId.Value > 0 || (bool)doc.IsCorrection.Value == true)
            {
                // correction
                relatedForeignOrderPositions = this.relatedForeignOrderRepository.GetRelatedForeignOrderPositions(foreignOrderDocumentId, null, doc.Id.Value);
            }
            else
            {
                // Same repository call without the sale document id, equivalent to the private
                // wrapper with both filters null.
                relatedForeignOrderPositions = this.relatedForeignOrderRepository.GetRelatedForeignOrderPositions(foreignOrderDocumentId, null, null);
            }            

            // A null result from the repository is handled like an empty one.
            if (relatedForeignOrderPositions == null)
            {
                return new List<RelatedForeignOrderPosition>();
            }

            // Positions already on this document, used below to decide whether each foreign order
            // position is already assigned.
            IList<SalePosition> documentPositions = doc.DocumentPositions.GetItems<SalePosition>();

            List<RelatedForeignOrderPosition> wrappedElements = new List<RelatedForeignOrderPosition>();
            foreach (ReleatedForeignOrderPositionDto releatedForeignOrderPosition in relatedForeignOrderPositions)
            {
                // calculate
                bool isPositionAlreadyInUse = this.IsPositionAlreadyInUse(documentPositions, releatedForeignOrderPosition, doc.Id.Value);
                string isUsedText = this.ConvertIsUsedFlagToStringMessage(isPositionAlreadyInUse);

                // VATRate becomes null and Shortcut an empty string when the rate or product
                // lookup finds nothing. SelectableByDrop needs the repository's flag and excludes
                // elements of a set.
                RelatedForeignOrderPosition wrappedElement = new RelatedForeignOrderPosition()
                {                    
                    Id = releatedForeignOrderPosition.Id,
                    CodePKWiU = releatedForeignOrderPosition.CodePKWIU,
                    UserOrdinalNumber = releatedForeignOrderPosition.UserOrdinalNumber,
                    VATRate = this.vatRatesRepository.GetById(releatedForeignOrderPosition.VatRateId)?.Name,
                    AmountToSettle = releatedForeignOrderPosition.ForSettlement,
                    Shortcut = this.productRepository.GetProduct(releatedForeignOrderPosition.ProductId)?.Shortcut ?? string.Empty,
                    Description = releatedForeignOrderPosition.Description,
                    IsUsed = isPositionAlreadyInUse,
                    IsUsedText = isUsedText,
                    SelectableByDrop = releatedForeignOrderPosition.SelectableByDrop && !releatedForeignOrderPosition.IsElementOfSet,
                };

                wrappedElements.Add(wrappedElement);
            }

            // One entry per foreign order position, in the order the repository returned them.
            return wrappedElements;
        }

        /// <summary>
        /// Checks if element was already assigned to some SaleDocument.
        /// </summary>
        /// <param name="documentPositions">Sale document positions.</param>
        /// <param name="relatedForeignOrderPosition">Foregin order document position.</param>
        /// <param name="docId">Id of document.</param>
        /// <returns>true - position is already assigned. false - otherwise.</returns>
        private bool IsPositionAlreadyInUse(IList<SalePosition> documentPositions, ReleatedForeignOrderPositionDto relatedForeignOrderPosition, int docId)
        {
            // check assignments
            if (documentPositions.Any(y => y.RelatedForeignOrderPositionId.Value == relatedForeignOrderPosition.Id))
            {
                // A position referenced by any position of this document counts as used, whatever
                // its remaining settlement.
                return true;
            }

            // check settlements
            bool positionHasZeroSettlement = relatedForeignOrderPosition.ForSettlement == 0;
            // Settlement entries for this foreign order position; a null list counts as having no
            // entries.
            List<AdvanceInvoiceSettlementForeignOrderDTO> settlementEntries = this.relationsRepository.GetAdvanceInvoiceSettlementForeignOrder(relatedForeignOrderPosition.Id);
            bool positionIsUsedByAnotherDk = settlementEntries?.Any(x => x.DkId == docId) ?? false;

            // Used only when nothing is left to settle and no entry has DkId equal to this
            // document's id. Example: ForSettlement 0 with one entry of DkId 5 gives not used for
            // docId 5, but used for docId 7. ForSettlement 10 is never used at this step.
            bool isPositionAlreadyInUse = positionHasZeroSettlement && !positionIsUsedByAnotherDk;
            return isPositionAlreadyInUse;
        }

        /// <summary>
        /// Converts boolean message to string with message.
        /// True is converter to "Użyta".
        /// False is converter to "Nieużyta".
        /// </summary>
        /// <param name="isUsed">Input value.</param>
        /// <returns>Text representing boolean value.</returns>
        private string ConvertIsUsedFlagToStringMessage(bool isUsed)
        {
            // Text shown beside the IsUsed flag in each dropdown entry.
            return isUsed == false ? "Nieużyta" : "Użyta";
        }

        /// <summary>
        /// Fill advance invoice position with data from foreign order position.
        /// </summary>
        /// <param name="foreignOrderDocumentId">Foreign order document system ID.</param>
        /// <param name="salePosition">Sale position.</param>
        /// <param name="maxDocValue">Maximum value of the document.</param>
        /// <param name="maxDocValuePLN">Maximum value of the document in PLN.</param>
        public void FillAdvanceInvoicePositionWithForeignOrderPositionData(int foreignOrderDocumentId, SalePosition salePosition, decimal? maxDocValue, decimal? maxDocValuePLN)
        {
            // Fetches only the position linked to the sale position (no sale document filter) and
            // takes the first match. If none is found, the sale position is left unchanged. The
            // caps are passed on, with no corrected position.
            ReleatedForeignOrderPositionDto foreignOrderPosition = this.GetRelatedForeignOrderPositions(foreignOrderDocumentId, salePosition.RelatedForeignOrderPositionId.Value, null).FirstOrDefault();
            if (foreignOrderPosition != null)
            {
                this.FillAdvanceInvoicePositionWithForeignOrderPositionData(salePosition, foreignOrderPosition, maxDocValue, maxDocValuePLN, null);
            }
        }

        /// <summary>
        /// Fill advance invoice position with data from foreign order position.
        /// </summary>
        /// <param name="salePosition">Sale position.</param>
        /// <param name="foreignOrderPosition">Foreign order position.</param>
        public void FillAdvanceInvoicePositionWithForeignOrderPositionData(SalePosition salePosition, ForeignOrderPosition foreignOrderPosition)
        {
            // Copies each metadata field's value into the DTO shape the main overload works on, so
            // one fill routine serves both inputs.
            ReleatedForeignOrderPositionDto foreignOrderPositionDto = new ReleatedForeignOrderPositionDto
            {
                Id = foreignOrderPosition.Id.Value,
                VatRateId = foreignOrderPosition.VatRateId.Value,
                ProductId = foreignOrderPosition.ProductId.Value,
                IsElementOfSet = foreignOrderPosition.IsElementOfSet.Value,
                CodePKWIU = foreignOrderPosition.CodePKWIU.Value,
                UserOrdinalNumber = foreignOrderPosition.UserOrdinalNumber.Value,
                Description = foreignOrderPosition.Description.Value,
                ForSettlement = foreignOrderPosition.ForSettlement.Value,
                ForSettlementPLN = foreignOrderPosition.ForSettlementPLN.Value,
                UnitOfMeasurement = foreignOrderPosition.UnitOfMeasurement.Value,
                CN = foreignOrderPosition.CN.Value,
                PriceOfSetCalculatedBasedOfElements = foreignOrderPosition.PriceOfSetCalculatedBasedOfElements.Value,
                IsSet = foreignOrderPosition.IsSet.Value,
                PriceRounding = foreignOrderPosition.PriceRounding.Value,
                EvidenceUnitOfMeasurement = foreignOrderPosition.EvidenceUnitOfMeasurement.Value,
                Value = foreignOrderPosition.Value.Value,
                ValuePLN = foreignOrderPosition.ValuePLN.Value,
                ValueGross = foreignOrderPosition.ValueGross.Value,
                ValueGrossPLN = foreignOrderPosition.ValueGrossPLN.Value,
                OO = foreignOrderPosition.OO.Value,
                ParentId = foreignOrderPosition.ParentId.Value,
                TaxCategoryId = foreignOrderPosition.TaxCategoryId.Value
            };
            // default means null for both caps and no corrected position, so no document maximum
            // applies and all data comes from the foreign order position.
            this.FillAdvanceInvoicePositionWithForeignOrderPositionData(salePosition, foreignOrderPositionDto, default, default, default);
        }

        /// <summary>
        /// Fill advance invoice position with data from foreign order position.
        /// </summary>
        /// <param name="salePosition">Sale position.</param>
        /// <param name="foreignOrderPosition">Foreign order position.</param>
        /// <param name="maxDocValue">Maximum value of the document.</param>
        /// <param name="maxDocValuePLN">Maximum value of the document in PLN.</param>
        /// <param name="correctedSalePosition">Corrected postion</param>
        public void FillAdvanceInvoicePositionWithForeignOrderPositionData(SalePosition salePosition, ReleatedForeignOrderPositionDto foreignOrderPosition, decimal? maxDocValue, decimal? maxDocValuePLN, SalePositionLight correctedSalePosition)
        {
            // gross starts from the position's Value and vat from its ValueGross. They are later
            // written to Price/Value and PriceGross/ValueGross respectively.
            decimal gross = foreignOrderPosition.Value;
            decimal grossPln = foreignOrderPosition.ValuePLN;
            decimal vat = foreignOrderPosition.ValueGross;
            decimal vatPln = foreignOrderPosition.ValueGrossPLN;

            (decimal? ForSettlement, decimal? ForSettlementPLN) = this.saleDocumentRepository.GetForSettlementForEditedAdvanceInvoicePosition(salePosition.DocumentId.Value, foreignOrderPosition.Id);

            // An amount the sale document repository returns for this advance invoice position
            // takes precedence. Otherwise the foreign order position's own ForSettlement is used,
            // separately for each currency.
            decimal forSettlement = ForSettlement.HasValue ? ForSettlement.Value : foreignOrderPosition.ForSettlement;
            decimal forSettlementPLN = ForSettlementPLN.HasValue ? ForSettlementPLN.Value : foreignOrderPosition.ForSettlementPLN;

            // Caps the amount at the document maximum; maxDocValuePLN must then have a value,
            // since its Value is read. Example: forSettlement 1500 with maxDocValue 1000 gives
            // forSettlement 1000, and forSettlementPLN takes maxDocValuePLN.
            if (maxDocValue.HasValue && forSettlement > maxDocValue.GetValueOrDefault())
            {
                forSettlement = maxDocValue.Value;
                forSettlementPLN = maxDocValuePLN.Value;
            }

            // When ValueGross exceeds what is left to settle, the amounts are rebuilt from the
            // settlement. A negative settlement becomes 0, and the other amount comes from
            // Gross2Net with the rate's Value (0 if the rate isn't found), rounded to 2 places
            // away from zero, e.g. 81.305 to 81.31. Only the non-PLN amounts decide the branch,
            // and the PLN pair is recomputed with them.
            if (vat > forSettlement)
            {
                var vatRate = this.vatRatesRepository.GetById(foreignOrderPosition.VatRateId);

                vat = forSettlement < 0 ? 0 : forSettlement;
                gross = this.priceCalculationService.Gross2Net(vat, vatRate?.Value ?? 0);
                gross = Math.Round(gross, 2, MidpointRounding.AwayFromZero);

                vatPln = forSettlementPLN < 0 ? 0 : forSettlementPLN;
                grossPln = this.priceCalculationService.Gross2Net(vatPln, vatRate?.Value ?? 0);
                grossPln = Math.Round(grossPln, 2, MidpointRounding.AwayFromZero);
            }

            // A corrected position, when given, supplies the product and descriptive data and,
            // further down, the amounts.
            bool hasCorrection = correctedSalePosition != null;

            // fill the sale position
            salePosition.ReservationType.Value = 0;
            salePosition.ProductId.Value = hasCorrection ? correctedSalePosition.ProductId : foreignOrderPosition.ProductId;
            salePosition.UnitOfMeasurement.Value = hasCorrection ? correctedSalePosition.UnitOfMeasurement : foreignOrderPosition.UnitOfMeasurement;
            salePosition.Description.Value = hasCorrection ? correctedSalePosition.Description : foreignOrderPosition.Description;
            salePosition.CN.Value = hasCorrection ? correctedSalePosition.CN : foreignOrderPosition.CN;
            salePosition.CodePKWIU.Value = hasCorrection ? correctedSalePosition.CodePKWIU : foreignOrderPosition.CodePKWIU;
            // JPK_V7 is read from the product whose id was set a few lines above, so that
            // assignment must stay before this one. An unknown product gives null.
            salePosition.JPK_V7.Value = hasCorrection ? correctedSalePosition.JPK_V7 : this.productRepository.GetProduct(salePosition.ProductId.Value)?.JPK_V7;
            salePosition.PriceOfSetCalculatedBasedOfElements.Value = hasCorrection ? correctedSalePosition.PriceOfSetCalculatedBasedOfElements : foreignOrderPosition.PriceOfSetCalculatedBasedOfElements;
            salePosition.IsSet.Value = hasCorrection ? correctedSalePosition.IsSet : foreignOrderPosition.IsSet;
            salePosition.IsElementOfSet.Value = hasCorrection ? correctedSalePosition.IsElementOfSet : foreignOrderPosition.IsElementOfSet;
            salePosition.OO.Value = hasCorrection ? correctedSalePosition.OO : foreignOrderPosition.OO;
            salePosition.TaxCategoryId.Value = hasCorrection ? correctedSalePosition.TaxCategoryId : foreignOrderPosition.TaxCategoryId;
            if (hasCorrection)
            {
                // The corrected position's amounts replace everything computed above, so the
                // settlement cap and the Gross2Net rebuild have no effect on a correction.
                vat = correctedSalePosition.ValueGross;
                vatPln = correctedSalePosition.ValueGrossPLN;
                gross = correctedSalePosition.Value;
                grossPln = correctedSalePosition.ValuePLN;
            }

            // The whole amount is booked as one unit with no discount, so Price equals Value and
            // PriceGross equals ValueGross.
            salePosition.Discount.Value = 0;
            salePosition.Quantity.Value = 1;
            salePosition.PriceTypeId.Value = 0;
            salePosition.PriceRounding.Value = foreignOrderPosition.PriceRounding;
            salePosition.Price.Value = gross;
            salePosition.PriceGross.Value = vat;
            salePosition.PricePLN.Value = grossPln;
            salePosition.PriceGrossPLN.Value = vatPln;
            salePosition.EvidenceUnitOfMeasurement.Value = foreignOrderPosition.EvidenceUnitOfMeasurement;
            salePosition.EvidenceQuantity.Value = 1;
            salePosition.Value.Value = gross;
            salePosition.ValueGross.Value = vat;
            salePosition.ValueGrossPLN.Value = vatPln;
            salePosition.ValuePLN.Value = grossPln;
            // ForSettlement and VatRateId come from the foreign order position even when a
            // corrected position is given. The capped forSettlement above only shapes the amounts
            // and is not stored here.
            salePosition.ForSettlement.Value = foreignOrderPosition.ForSettlement;
            salePosition.VatRateId.Value = foreignOrderPosition.VatRateId;
            // Difference of the two amounts, e.g. ValueGross 123.00 and Value 100.00 give 23.00.
            salePosition.ValueVat.Value = vat - gross;
            salePosition.ValueVatPLN.Value = vatPln - grossPln;
            // Existing relations are cleared so the position ends with exactly one link. An empty
            // root element is supplied when the relation collection has no XML yet.
            salePosition.RelationsZp.DeleteAll();
            if (salePosition.RelationsZp.Xml == null)
            {
                salePosition.RelationsZp.Xml = "<RelationsZp />";
            }

            // The new relation points at the foreign order position the data came from.
            var relationsZp = salePosition.RelationsZp.AddNew<RelationZp>(null);
            relationsZp.ZpId.Value = foreignOrderPosition.Id;
            // ParentId always comes from the foreign order position, not from the corrected one.
            salePosition.ParentId.Value = foreignOrderPosition.ParentId;
        }
    }
}
