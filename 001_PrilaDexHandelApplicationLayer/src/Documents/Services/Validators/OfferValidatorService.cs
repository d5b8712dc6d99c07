/*
 * Validates an offer document by running the shared sale-document checks from the base class and
 * then two offer-specific checks, recording problems as errors or warnings on the document's
 * fields instead of throwing. The payment-deadline and MPP hooks are overridden with empty bodies,
 * so those base checks do nothing for offers. The base class's question of whether a later-dated
 * document exists is answered through the offer document repository.
 */
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.ApplicationLayer.Validators.Interfaces;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using PrilaDex.Handel.Interfaces.Repositories.Offers;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.Interfaces.Services.KSeF;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using IProductRepository = PrilaDex.Handel.Interfaces.Metadata.Repositories.IProductRepository;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Validators
{
    public class OfferValidatorService : SaleBaseValidatorService, IOfferValidatorService
    {
        /// <summary>
        /// Offer repository, used here only to answer the later-issue-date query for the base
        /// validation.
        /// </summary>
        private readonly IOfferDocumentsRepository _offerDocumentsRepository;
        public OfferValidatorService(
           IDocumentTypeRepository documentTypeRepository,
           IDocumentAllocator documentAllocator,
           ILpService lpService,
           IQuantityCalculationService quantityCalculationService,
           IProductRepository productRepository,
           ICashRegistryRepository cashRegistryRepository,
           ISaleBaseDocumentBusinessService saleBaseDocumentBusinessService,
           IWorkParametersRepository workParametersRepository,
           IVatRatesRepository vatRatesRepository,
           IHMeArchiveDictionaryMapper mapper,
           ITradeDictionaryElementsService tradeDictionaryElementsService,
           ISplitPaymentService splitPaymentService,
           IOfferDocumentsRepository offerDocumentsRepository
           ) : base(documentTypeRepository, documentAllocator, lpService, quantityCalculationService, productRepository,
               cashRegistryRepository, saleBaseDocumentBusinessService, workParametersRepository, vatRatesRepository, mapper, tradeDictionaryElementsService, splitPaymentService)
        {
            _offerDocumentsRepository = offerDocumentsRepository;
        }

        /// <summary>
        /// The base checks run first, then the expiry-date check, then the tags check; each only
        /// adds messages to fields, so all of them run even when an earlier one has found a
        /// problem.
        /// </summary>
        public void Validate(OfferDocument doc)
        {
            base.Validate(doc);
            CheckExpirationDate(doc);
            CheckTagsLength(doc);
        }

        protected override void PaymentDeadlineIsRequired(SaleBaseDocument doc)
        {
            // do dokumentów ofertowych termin płatności nie jest wymagany, zatem ta metoda nie wykonuje sprawdzenia
        }

        private void CheckTagsLength(OfferDocument doc)
        {
            // If the whole comma-joined string is empty or at most 100 characters, no single tag
            // can be longer than 100, so splitting is skipped.
            if (string.IsNullOrEmpty(doc.Tags.Value) || doc.Tags.Value.Length <= 100) return;

            // Splits on commas without trimming, so surrounding spaces count toward a tag's
            // length, and only the first overlong tag is named, e.g. a 101-character first tag
            // followed by ",ab" reports just that first tag.
            string incorrectTag = doc.Tags.Value.Split(',').FirstOrDefault(a => a.Length > 100);
            if (!string.IsNullOrEmpty(incorrectTag))
            {
                doc.Tags.AddError($"Długość jednego z tagów przekracza 100 znaków: {incorrectTag}");
            }
        }

        private void CheckExpirationDate(OfferDocument doc)
        {
            // The problem is only a warning, so a document whose issue date is later than its
            // expiry date, e.g. issued on the 10th and expiring on the 5th, can still be saved
            // after the user is warned.
            if (!(doc.IssueDate.Value > doc.ExpirationDate.Value)) return;

            doc.ExpirationDate.AddWarning("Data ważności jest wcześniejsza od daty oferty.");
        }

        protected override bool ExistsDocumentWithLaterIssueDate(BaseDocument doc)
        {
            // A missing issue date is passed as default(DateTime), and the search is limited to
            // documents with the same numbering shortcut.
            return _offerDocumentsRepository.ExistsDocumentWithLaterIssueDate(doc.IssueDate.Value.GetValueOrDefault(), doc.DocumentNumerationShortcut.Value);
        }

        protected override void CheckMPP(SaleBaseDocument doc)
        {
            // w przypadku oferty sprawdzanie MPP nie jest wykonywane
        }
    }
}
