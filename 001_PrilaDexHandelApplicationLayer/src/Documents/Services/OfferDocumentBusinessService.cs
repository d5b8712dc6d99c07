/*
 * Extends the sale document business service for offers. It passes every shared dependency to the
 * base class and keeps only the offer status repository. An expiration date is set from the issue
 * date and the payment delay worked out by the base class. Three status setters share one lookup
 * chain: the document type shortcut gives the type Id, that Id gives the offer status mapping, and
 * the mapping's default buffer, issued or finished status is written to the document.
 */
using PrilaDex.Handel.Interfaces.Metadata.Services;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.Interfaces.Services.Dimensions;
using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using IProductRepository = PrilaDex.Handel.Interfaces.Metadata.Repositories.IProductRepository;
using PrilaDex.Dimensioning.Services;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Interfaces.Repositories.Offers;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public class OfferDocumentBusinessService :
        SaleBaseDocumentBusinessService,
        IOfferDocumentBusinessService
    {
        private readonly IOfferStatusRepository _offerStatusRepository;

        public OfferDocumentBusinessService(
            IProductRepository productRepository,
            IVatRatesRepository vatRatesRepository,
            ILpService lpService,
            IIncompleteReservationsServiceWithGui incompleteReservationsService,
            IShowMessage showMessage,
            IDocumentAllocator documentAllocator,
            ICurrenciesRepository currenciesRepository,
            ICurrencyRateRepository currencyRateRepository,
            ISplitPaymentService splitPaymentService,
            IWorkParametersRepository workParametersRepository,
            ITradeDictionaryElementsService tradeDictionaryElementsService,
            IDocumentTypeRepository documentTypeRepository,
            IOfferStatusRepository offerStatusRepository)
            : base(productRepository,
                   vatRatesRepository,
                   lpService,
                   incompleteReservationsService,
                   showMessage,
                   documentAllocator,
                   currenciesRepository,
                   currencyRateRepository,
                   splitPaymentService,
                   workParametersRepository,
                   tradeDictionaryElementsService,
                   documentTypeRepository)
        {
            // Used only by the three status setters below.
            _offerStatusRepository = offerStatusRepository;
        }

        public void SetExpirationDate(OfferDocument doc)
        {
            // A null issue date becomes DateTime's default value, so the expiration date is then
            // counted from that minimum date.
            var issueDate = doc.IssueDate.Value.GetValueOrDefault();
            var paymentDelay = GetPaymentDelay(doc);
            // The delay is in days. For example, a delay of 14 moves the expiration date 14 days
            // past the issue date.
            doc.ExpirationDate.Value = issueDate.AddDays(paymentDelay);
        }

        public void SetBufferStatusForDocument(OfferDocument doc)
        {
            // The status is chosen from the mapping of this document's type, so different offer
            // types can have different buffer defaults.
            doc.OfferStatusId.Value = _offerStatusRepository
                .GetOfferDocumentStatusMapping(_documentTypeRepository
                    .GetByDocumentCode(doc.DocumentTypeShortcut.Value).Id)
                .DefaultBufferStatus;
        }

        public void SetIssuedStatusForDocument(OfferDocument doc)
        {
            // This uses the same type lookup as the buffer setter but takes the mapping's default
            // status for an issued document.
            doc.OfferStatusId.Value = _offerStatusRepository
                .GetOfferDocumentStatusMapping(_documentTypeRepository
                    .GetByDocumentCode(doc.DocumentTypeShortcut.Value).Id)
                .DefaultIssuedStatus;
        }

        public void SetFinishedStatusForDocument(OfferDocument doc)
        {
            // This uses the same lookup again and takes the default status for a finished offer.
            doc.OfferStatusId.Value = _offerStatusRepository
                .GetOfferDocumentStatusMapping(_documentTypeRepository
                    .GetByDocumentCode(doc.DocumentTypeShortcut.Value).Id)
                .DefaultFinishedStatus;
        }
    }
}
