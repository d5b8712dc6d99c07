/*
 * Refreshes the positions of a sale document from current product-card data, then recalculates
 * prices, VAT and footer totals, after a Yes/No confirmation from the user. UpdatePositions asks
 * first and then changes the document directly. UpdatePositionsIfShould first recalculates a clone
 * and asks only when the clone's positions differ on the compared properties; on Yes it copies the
 * clone's positions and VAT rates back. Both paths share RecalculatePositions.
 * GetPropertiesToCompare builds one property list that serves both for comparing positions and for
 * reading and writing them, so a property left out of it is neither compared nor saved.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Forte.Handel.DAL;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Helpers;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Services.Documents;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Product = PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products.Product;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    /// <summary>
    /// Usługa aktualizująca daną pozycję wraz z jej podpozycjami na nowe defaulty dokumentu
    /// </summary>
    public class PositionsUpdateServiceWithGui : IPositionsUpdateServiceWithGui
    {
        #region (PRIVATE) POLA PRYWATNE

        /// <summary>
        /// Usługa UI
        /// </summary>
        private readonly IPopupUIService popupUIService;

        /// <summary>
        /// Obsługa wyliczeń pozycji sprzedaży
        /// </summary>
        private readonly ISalePositionCalculationService salePositionCalculationService;

        /// <summary>
        /// Usługa alokatora dokumentu 
        /// </summary>
        private readonly IDocumentAllocator documentAllocator;

        /// <summary>
        /// Usługa obsługi towarów
        /// </summary>
        private readonly IProductRepository productRepository;

        /// <summary>
        /// Usługa obsługi domyślnej wartości stawki Vat dla towaru
        /// </summary>
        private readonly IPositionVatUeService positionVatUeService;

        /// <summary>
        /// Usługa obsługi wydatków
        /// </summary>
        private readonly IServiceExpenseService serviceExpenseService;

        /// <summary>
        /// Usługa wyliczenia pozycji przy zmianie ilości
        /// </summary>
        private readonly IQuantityCalculationService quantityCalculationService;

        /// <summary>
        /// Usługa kalkulacji Vat
        /// </summary>
        private readonly IVatCalculationService vatCalculationService;

        /// <summary>
        /// Tekst do komunikatu
        /// </summary>
        private const string _question = "Program uaktualni pozycje towarowe w oparciu o dane towarów z kartoteki.\n" +
                                            "Proszę o potwierdzenie operacji.";
        #endregion Pola

        #region (PUBLIC) KONSTRUKTOR

        /// <summary>
        /// Konstruktor klasy <see cref="PositionsUpdateServiceWithGui"/>
        /// </summary>
        /// <param name="popupUIService">Usługa informacji użytkownika</param>
        public PositionsUpdateServiceWithGui(
            IPopupUIService popupUIService,
            ISalePositionCalculationService salePositionCalculationService,
            IDocumentAllocator documentAllocator,
            IProductRepository productRepository,
            IPositionVatUeService positionVatUeService,
            IServiceExpenseService serviceExpenseService,
            IQuantityCalculationService quantityCalculationService,
            IVatCalculationService vatCalculationService
            )
        {
            this.popupUIService = popupUIService;
            this.salePositionCalculationService = salePositionCalculationService;
            this.documentAllocator = documentAllocator;
            this.productRepository = productRepository;
            this.positionVatUeService = positionVatUeService;
            this.serviceExpenseService = serviceExpenseService;
            this.quantityCalculationService = quantityCalculationService;
            this.vatCalculationService = vatCalculationService;
        }

        #endregion Konstruktor

        #region IMPLEMENTACJA INTERFEJSÓW

        /// <summary>
        /// Recalculates the document in place once the user answers Yes, without first checking
        /// whether anything would change.
        /// </summary>
        public void UpdatePositions(SaleBaseDocument doc)
        {
            if (ShouldUpdatePositions(doc))
            {
                RecalculatePositions(doc);
            }
        }
        /// <inheritdoc/>
        public void UpdatePositionsIfShould(SaleBaseDocument doc)
        {
            // Corrections, advance invoices and documents created from a receipt are never
            // refreshed here, and the user is not asked about them.
            if (doc.IsCorrection.Value)
                return;

            if (doc.IsAdvanceInvoice())
                return;

            if (doc.CreatedFromReceipt.Value)
                return;

            // The recalculation runs on a clone, so the original document stays as it was unless
            // the user confirms.
            var clonedDoc = documentAllocator.Clone(doc);
            RecalculatePositions(clonedDoc);
            // Positions are compared only on the filtered property list. Differences in an
            // excluded property, such as VatRateId when VAT is not reloaded, do not count as a
            // change and bring no question.
            var areEqual = doc.DocumentPositions.AreEqual(clonedDoc.DocumentPositions, GetPropertiesToCompare(doc));

            // Because of short-circuit evaluation, the user is asked only when something differs.
            // On Yes, positions and VAT rates are replaced as XML and the footer totals are then
            // recomputed from them.
            if (!areEqual && ShouldUpdatePositions(doc))
            {
                doc.DocumentPositions.Xml = clonedDoc.DocumentPositions.Xml;
                doc.VatRates.Xml = clonedDoc.VatRates.Xml;
                salePositionCalculationService.UpdateFooterValues(doc);
            }
        }

        #endregion IMPLEMENTACJA INTERFEJSÓW

        #region POZOSTAŁE METODY

        private bool ShouldUpdatePositions(SaleBaseDocument doc)
        {
            if (doc.IsCorrection.Value)
                return false;

            // The result is true only when the user answers Yes. Any other result of the Yes/No
            // popup means no update.
            return popupUIService.ShowMessage(_question, Common.Interfaces.PossibleResults.YesNo, Common.Interfaces.MessageType.Question, null, false) == Common.Interfaces.MessageResult.Yes;
        }

        private void RecalculatePositions(SaleBaseDocument doc)
        {
            IList<SaleBasePositionLight> positions = GetPositions(doc);
            // An empty document ends here, which also keeps the later Get(0) from running on an
            // empty position list.
            if (positions.Count == 0)
            {
                return;
            }

            List<int> indexes = positions.Select(x => x.ProductId).ToList();
            // Loads all products in one repository call by the positions' ProductIds. A position
            // whose product is not returned keeps its values but is still written back by
            // SetPositions.
            IList<Product> products = productRepository.GetProducts(indexes);

            int priceTypeId = doc.PriceTypeId.Value;
            foreach (SaleBasePositionLight pos in positions)
            {
                Product product = products.FirstOrDefault(x => x.Id == pos.ProductId);

                if (product != null)
                {
                    // An existing description is kept, and only an empty or null one is filled
                    // from the product name.
                    if (string.IsNullOrEmpty(pos.Description))
                        pos.Description = product.Name;

                    pos.PriceTypeId = priceTypeId;
                    pos.CN = product.PCN;
                    pos.CodePKWIU = product.PKWiU;
                    // When the unit differs from the product's default unit, the quantity is
                    // rescaled by the ratio of the old and new conversion factors. For example,
                    // quantity 24 with old factor 1 and new factor 12 gives 24 × 1 / 12 = 2.
                    if (pos.UnitOfMeasurement != product.UnitOfMeassureDef)
                    {
                        pos.UnitOfMeasurement = product.UnitOfMeassureDef;
                        var oldFactor = pos.ConversionFactorUoM;
                        pos.ConversionFactorUoM = quantityCalculationService.GetConversionFactorUoM(pos.ProductId, pos.UnitOfMeasurement, pos.EvidenceUnitOfMeasurement, decimal.Zero);
                        pos.Quantity *= oldFactor / pos.ConversionFactorUoM;
                    }
                    serviceExpenseService.InitializeServiceExpense(pos, doc);

                    // JPK_V7 exists only on SalePositionLight. For a SaleDocument, GetPositions
                    // loaded the positions as that type, so this match succeeds for them.
                    if (pos is SalePositionLight sp)
                    {
                        sp.JPK_V7 = product.JPK_V7;
                    }

                    pos._Modified = true;
                }
            }

            // Saved before the recalculation so that ExecutePositionsRecalculate works on the
            // refreshed values.
            SetPositions(doc, positions);

            // The first position's XPath serves as the field path of the request. A position
            // exists here because of the empty check above.
            var parent = doc.DocumentPositions.Get<SaleBasePosition>(0);
            var req = new PositionsRecalculateRequest()
            {
                FieldPath = parent.Value.XPath,
                Document = doc,
                Calculation = RecalculateVariant.Vat,
                ReloadVatRateFromProduct = ShouldUpdateVat(doc)
            };

            salePositionCalculationService.ExecutePositionsRecalculate(req);

            // VAT registers and EU VAT data are updated only for SaleDocument, after the
            // recalculation has set the new values.
            if (doc is SaleDocument saleDoc)
            {
                vatCalculationService.UpdateVatRegisters(saleDoc);
                positionVatUeService.UpdateVatUeInPositions(saleDoc);
            }
        }

        private IList<SaleBasePositionLight> GetPositions(SaleBaseDocument doc)
        {
            if (doc is SaleDocument)
            {
                // For a SaleDocument the positions are read as SalePositionLight so that sale-only
                // fields are loaded, then cast to the base type for the shared loop.
                return doc.DocumentPositions.GetItems<SalePositionLight>(GetPropertiesToCompare(doc)).Cast<SaleBasePositionLight>().ToList();
            }
            return doc.DocumentPositions.GetItems<SaleBasePositionLight>(GetPropertiesToCompare(doc)).ToList();
        }

        private void SetPositions(SaleBaseDocument doc, IList<SaleBasePositionLight> positions)
        {
            if (doc is SaleDocument)
            {
                // The cast holds because GetPositions created these items as SalePositionLight for
                // the same document type. The property list is the same one used for reading.
                doc.DocumentPositions.SetItems<SalePositionLight>(positions.Cast<SalePositionLight>().ToList(), GetPropertiesToCompare(doc));
            }
            doc.DocumentPositions.SetItems<SaleBasePositionLight>(positions, GetPropertiesToCompare(doc));
        }

        private string[] GetPropertiesToCompare(SaleBaseDocument doc)
        {
            string[] allProperties;
            if (doc is SaleDocument)
            {
                allProperties = SalePositionLightPropertyHelper.UpdatePositionsChangesProperties;
            }
            else
            {
                allProperties = SaleBasePositionLightPropertyHelper.UpdatePositionsChangesProperties;
            }

            // Any price kind other than Net takes the gross branch. Each branch drops five price
            // and value fields. For example, a net document loses Value, ValuePLN, Price, PricePLN
            // and PriceListPrice, while a gross document loses their Gross counterparts.
            var isNetDoc = doc.PriceKind.Value == (int)PriceKind.Net;
            var propertiesToRemove = new HashSet<string>();
            if (isNetDoc)
            {
                propertiesToRemove.Add("Value");
                propertiesToRemove.Add("ValuePLN");
                propertiesToRemove.Add("Price");
                propertiesToRemove.Add("PricePLN");
                propertiesToRemove.Add("PriceListPrice");
            }
            else
            {
                // Dokumenty brutto
                propertiesToRemove.Add("ValueGross");
                propertiesToRemove.Add("ValueGrossPLN");
                propertiesToRemove.Add("PriceGross");
                propertiesToRemove.Add("PriceGrossPLN");
                propertiesToRemove.Add("PriceListPriceGross");
            }

            // Without a VAT update, VatRateId is neither compared nor written back, so existing
            // rates stay as they are.
            if (!ShouldUpdateVat(doc))
            {
                propertiesToRemove.Add("VatRateId");
            }

            if (doc is SaleDocument)
            {
                propertiesToRemove.Add("VatRegister");
            }

            // Keeps the helper's order and removes only the excluded names. A SaleDocument with
            // net prices and a VAT update ends up with its base list minus the five net fields and
            // VatRegister.
            return allProperties.Where(x => !propertiesToRemove.Contains(x)).ToArray();
        }

        private bool ShouldUpdateVat(SaleBaseDocument doc)
        {
            // VAT is reloaded only when the document is not a currency document that is not an
            // invoice, and when VAT applies to it.
            return !doc.IsCurrencyDocumentAndNotInvoice() && doc.ShouldVatBeSubjected();
        }

        #endregion POZOSTAŁE METODY

    }
}
