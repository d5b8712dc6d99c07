using System.Collections.Generic;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.BusinessLayer.Entities;
using SaleDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.SaleDocument;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    /// <summary>
    /// Recalculation of sale lines, product sets and their elements, discounts and document
    /// footers.
    /// </summary>
    public interface ISalePositionCalculationService
    {
        void CalculateProductSet(SaleBaseDocument document, SaleBasePosition position, SaleBasePositionLight positionLight, RecalculateVariant calculation = RecalculateVariant.Normal, string fieldPath = null, bool recalculatePrices = false);
        void CalculateProductElementOfSet(SaleBaseDocument document, SaleBasePosition position, SaleBasePositionLight positionLight, RecalculateVariant calculation, string fieldPath, bool recalculatePrices, bool recalculateDiscount);
        void RecalculateSelectedProductSetPositionBasedOfElements(SaleBaseDocument doc, List<int> selectedProductSetIds);

        /// <summary>
        /// Kept for existing callers only. New code should use the overload that takes a single
        /// request argument.
        /// </summary>
        [System.Obsolete("Należy używać metody z jednym argumentem request")]
        void RecalculatePricesSalePosition(SaleBaseDocument doc, SaleBasePositionLight position, RecalculateVariant calculation);
        /// <summary>
        /// Preferred overload. All parameters are carried in the request object.
        /// </summary>
        void RecalculatePricesSalePosition(RecalculatePricesSalePositionRequest request);

        void UpdateFooterValues(SaleBaseDocument doc);

        /// <summary>
        /// contractorId may be null, for example when the document has no contractor.
        /// </summary>
        decimal GetContractorDiscount(int? contractorId);

        /// <summary>
        /// Nalezy używac metody z request. Zostanie usunięta w PA543
        /// </summary>
        [System.Obsolete("Należy używać metody z jednym argumentem request")]
        SaleBaseDocument EfficientCalculation(SaleBaseDocument doc, SaleBasePosition position, RecalculateVariant calculation, string fieldPath, bool prices = false, bool discount = false, decimal? newDiscount = null, bool multilink = false, int nodeId = 0, SaleBasePositionLight positionLight = null);
        /// <summary>
        /// Preferred form of EfficientCalculation. The obsolete overload above has many positional
        /// and optional parameters, which this request object replaces.
        /// </summary>
        SaleBaseDocument EfficientCalculation(EfficientCalculationRequest request);
        /// <summary>
        /// Nalezy używac metody EfficientCalculation. Metoda zostanie usunięta w PA543
        /// </summary>
        [System.Obsolete("Należy używać metody EfficientCalculation - zaliczki muszą przeliczać komplety i ich składowe ")]
        SaleBaseDocument EfficientAdvanceInvoiceCalculation(EfficientCalculationRequest request);
        /// <summary>
        /// Applies a discount to the selected positions, with the parameters carried in the request
        /// object.
        /// </summary>
        void SetSelectedPositionsDiscount(SetDiscountRequest request);

        /// <summary>
        /// The two sums differ in their source: one is taken from price list prices, the other from
        /// the stored line values.
        /// </summary>
        decimal GetSelectedPositionsValueSumFromPriceList(List<int> selectedPositions, SaleBaseDocument document);
        decimal GetSelectedPositionsValueSumFromValue(List<int> selectedPositions, SaleBaseDocument document);

        /// <summary>
        /// Przeliczenie VatRegister dla KOMPLETU - składników
        /// </summary>
        /// <param name="pos"></param>
        void UpdateVatRegisterIncludingSets(SalePosition pos, SaleDocument doc);

        /// <summary>
        /// VAT register and net/VAT/gross totals of a sale document, as the VAT calculation
        /// service works them out; node id 0 (the default) recalculates all positions.
        /// </summary>
        bool UpdateVatRegister(TradeBasePosition pos, TradeBaseDocument doc);
        bool UpdateVatRegister(TradeBasePositionLight pos, TradeBaseDocument doc);
        TradeBaseDocument CalculateNetVatGrossValues(TradeBaseDocument doc, int nodeId = 0, int positionVatRateId = 0);
        TradeBaseDocument CalculateNetVatGrossValuesAllPositions(TradeBaseDocument doc);

        /// <summary>
        /// Przeliczanie pozycji na dokumencie handlowym
        /// </summary>
        /// <param name="fieldPath">Informacja o zmianie</param>
        /// <param name="doc">Nagłówek dokumentu</param>
        /// <param name="calculation">flaga obliczania wartości ilosci (prod informatyka)</param>
        /// <param name="documentPriceTypeIdOld">PriceTypeId dokumentu/ PriceKindId dokumentu (przelicza dokument ceny z poprzednio obliczonego rodzaju cen, dla faktur odliczan)</param>
        /// <param name="newDiscount">Uaktualniony rabat</param>
        [System.Obsolete("Należy używać metody z jednym argumentem request")]
        void ExecutePositionsRecalculate(string fieldPath, SaleBaseDocument doc, RecalculateVariant calculation, decimal? newDiscount = null, int? documentPriceTypeIdOld = null);
        /// <summary>
        /// Preferred overload of ExecutePositionsRecalculate. The obsolete one above takes
        /// positional arguments.
        /// </summary>
        void ExecutePositionsRecalculate(PositionsRecalculateRequest request);

        /// <summary>
        /// Aktualizacja wartości słownych i wyrażonych dla zaliczek dokumentu faktury końcowej
        /// </summary>
        /// <param name="doc">Faktura końcowa</param>
        void ReCalculateSettlementOfAdvanceInvoices(SaleDocument doc);

        /// <summary>
        /// Przelicznik jednostki miary towaru na jednostkę ewidencyjną.
        /// </summary>
        decimal GetConversionFactorUoM(int productId, string unitOfMeasurement, string evidenceUnitOfMeasurement, decimal conversionFactorUoM = 0);
    }
}
