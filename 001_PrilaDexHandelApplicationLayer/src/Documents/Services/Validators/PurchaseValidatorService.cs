/*
 * Validates a purchase document by running the inherited purchase checks, then a per-position VAT
 * register check, the register-currency check and a check that KSeF data is complete. Problems
 * found on positions are recorded as errors on each position's underlying row. Incomplete KSeF
 * data produces a warning on whichever of the two fields is empty. No check stops the others from
 * running, so one pass collects every message.
 */
using PrilaDex.Common.Controls.Helpers;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.ApplicationLayer.Interfaces.Validators;
using PrilaDex.Handel.ApplicationLayer.Validators.Interfaces;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.Interfaces.Entities;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using IProductRepository = PrilaDex.Handel.Interfaces.Metadata.Repositories.IProductRepository;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using PrilaDex.Handel.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Interfaces.Repositories.Purchases;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.Interfaces.Services.KSeF;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Validators
{
    public class PurchaseValidatorService : PurchaseBaseValidatorService, IPurchaseValidatorService
    {
        public PurchaseValidatorService(

            IPurchaseDocumentRepository purchaseDocumentRepository,
            ILpService lpService,
            IContractorBankAccountRepository contractorBankAccountRepository,
            IDocumentTypeRepository documentTypeRepository,
            IDocumentAllocator documentAllocator,
            ISplitPaymentService splitPaymentService,
            IProductRepository productRepository,
            IWorkParametersRepository workParametersRepository,
            IQuantityCalculationService quantityCalculationService,
            IVatRatesRepository vatRatesRepository,
            IHMeArchiveDictionaryMapper mapper,
            IPriceRoundService priceRoundService,
            ICashRegistryRepository cashRegistryRepository,
            IPurchaseBaseDocumentBusinessService purchaseBaseDocumentBusinessService

        ) : base(purchaseDocumentRepository, lpService, contractorBankAccountRepository, documentTypeRepository, documentAllocator
            , splitPaymentService, productRepository, cashRegistryRepository, workParametersRepository, quantityCalculationService
            , vatRatesRepository, mapper, priceRoundService, purchaseBaseDocumentBusinessService)
        {
        }

        /// <summary>
        /// The order matters only for the order in which messages appear, since every step adds
        /// messages and none returns early from this method.
        /// </summary>
        public void Validate(PurchaseDocument doc)
        {
            base.Validate(doc);
            ValidatePositions(doc);
            CheckIsCurrencySameAsRegisterCurrency(doc);
            ValidateKsefDateAndNumberKsef(doc);
        }

        private void ValidatePositions(PurchaseDocument doc)
        {
            // Positions are read as light projections limited to the listed properties; a null
            // result skips the position checks entirely.
            var positions = doc.DocumentPositions.GetItems<PurchasePositionLight>(PurchasePositionLight.Props);
            if (positions != null)
            {
                positions.ForEach(pos =>
                {
                    PositionMustHaveVatRegister(pos);
                    return;
                });

            }

        }

        private void PositionMustHaveVatRegister(PurchasePositionLight pos)
        {
            // Unknown means no VAT register was chosen for the position; the error goes on the
            // source PurchasePosition row and names the user-visible ordinal number, so the user
            // can find the line.
            if (pos.VatRegister == RejestrVATType.Unknown)
            {
                pos.GetXSourceRow<PurchasePosition>().AddError(PurchaseDocumentMessages.PositionHasEmptyVatRegisterError(pos.UserOrdinalNumber));
            }
        }

        private void ValidateKsefDateAndNumberKsef(PurchaseDocument doc)
        {
            // The KSeF date and number must be given together: a date without a number warns on
            // the number, a number without a date warns on the date, and both present or both
            // absent give no warning.
            if (doc.DataWystawieniaKsef.Value.HasValue)
            {
                if (string.IsNullOrEmpty(doc.NumberKsef.Value))
                {
                    doc.NumberKsef.AddWarning($"Należy wpisać zarówno numer KSeF jak i datę KSeF.");
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(doc.NumberKsef.Value))
                {
                    doc.DataWystawieniaKsef.AddWarning($"Należy wpisać zarówno numer KSeF jak i datę KSeF.");
                }
            }
        }
    }
}
