/*
 * Fills a newly created offer document with defaults taken from its offer kind, its document type,
 * work parameters and the logged-in user. Fill does nothing unless the document is an
 * OfferDocument and both the kind and the type are found. It then sets type data, dates,
 * department, currency, numeration shortcut and issuer, and finally lets the offer business
 * service set buffer status and expiration date. Every dependency is held as Lazy, so each is
 * resolved only on first use. FillDocumentNumber asks the number repository for number, series,
 * period and department-in-series for the document's numeration shortcut.
 */
using PrilaDex.Users.Interfaces.Services;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.BusinessLayer.Entities;
using System;
using System.Linq;
using OfferDocumentKind = PrilaDex.Handel.BusinessLayer.Entities.OfferDocumentKind;
using OfferDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.OfferDocument;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class NewOfferDefaultDataService : INewDocumentDefaultDataService
    {
        private readonly Lazy<IDocumentTypeRepository> _documentTypeRepository;
        private readonly Lazy<IOfferDocumentKindsRepository> _offerDocumentKindsRepository;
        private readonly Lazy<ICurrenciesRepository> _currenciesRepository;
        private readonly Lazy<ILoginService> _loginService;
        private readonly Lazy<IOfferDocumentBusinessService> _offerDocumentBusinessService;
        private readonly Lazy<IDocumentNumberRepository> _documentNumberRepository;
        private readonly Lazy<IWorkParametersRepository> _workParametersRepository;

        public NewOfferDefaultDataService(
            Lazy<IDocumentTypeRepository> documentTypeRepository,
            Lazy<IOfferDocumentKindsRepository> offerDocumentKindsRepository,
            Lazy<ICurrenciesRepository> currenciesRepository,
            Lazy<ILoginService> loginService,
            Lazy<IOfferDocumentBusinessService> offerDocumentBusinessService,
            Lazy<IDocumentNumberRepository> documentNumberRepository,
            Lazy<IWorkParametersRepository> workParametersRepository)
        {
            _documentTypeRepository = documentTypeRepository;
            _offerDocumentKindsRepository = offerDocumentKindsRepository;
            _currenciesRepository = currenciesRepository;
            _loginService = loginService;
            _offerDocumentBusinessService = offerDocumentBusinessService;
            _documentNumberRepository = documentNumberRepository;
            _workParametersRepository = workParametersRepository;
        }

        /// <summary>
        /// Returns before any assignment when the document is not an OfferDocument or when the kind
        /// or type cannot be loaded, so these lookups never leave a partly filled document.
        /// </summary>
        public void Fill<T>(T doc, int docTypeId, int? kindId, int? catalogId, int? departmentId) where T : TradeBaseDocument
        {
            if (!(doc is OfferDocument offerDoc))
            {
                return;
            }

            // A missing kind id falls back to 1, and that id is also what gets stored in KindId.
            var baseKindId = kindId ?? 1;
            var docKind = _offerDocumentKindsRepository.Value.GetById(baseKindId);

            if (docKind is null)
            {
                return;
            }

            var docType = _documentTypeRepository.Value.GetById(docTypeId);

            if (docType is null)
            {
                return;
            }

            offerDoc.KindId.Value = baseKindId;
            offerDoc.BaseType.Value = (short)docType.Type;
            offerDoc.Name.Value = docType.Name;
            // The catalog defaults to 3000 when none is given.
            offerDoc.CatalogId.Value = catalogId ?? 3000;
            // The kind's own department wins when it is positive; otherwise the argument is used,
            // or 0 if it is null. For example, kind department 0 with departmentId 5 gives 5,
            // while kind department 2 gives 2 whatever is passed.
            offerDoc.DepartmentId.Value = docKind.DepartmentId > 0 ? docKind.DepartmentId : (departmentId ?? 0);
            offerDoc.DocumentTypeShortcut.Value = docType.Code;
            offerDoc.DocumentNumerationShortcut.Value = GetNumerationShortcut(docKind, docType);
            offerDoc.IsIssued.Value = false;
            offerDoc.IssueDate.Value = DateTime.Today;
            // The operation date copies the issue date, so both are today at midnight.
            offerDoc.OperationDate.Value = offerDoc.IssueDate.Value;
            // Currency is set only for FS types whose kind has a non-zero currency. It stays null
            // otherwise, and also when that currency id is not found.
            offerDoc.Currency.Value = docType.Type == DocumentTypeEnum.FS && docKind.Currency != 0
                ? _currenciesRepository.Value.GetById(docKind.Currency)?.Shortcut
                : null;
            offerDoc.Marker.Value = docKind.Marker;
            offerDoc.IssuerLogin.Value = _loginService.Value.CurrentUser.Login;
            // The boolean work parameter is stored as 1 or 0.
            offerDoc.CalculateVatMethod.Value = _workParametersRepository.Value.DefaultCalculateVatMethod() ? 1 : 0;
            offerDoc.ZeroVatRate.Value = docType.ZeroVatRate;

            // The business service calls come last, after every field above holds its default.
            _offerDocumentBusinessService.Value.SetBufferStatusForDocument(offerDoc);
            _offerDocumentBusinessService.Value.SetExpirationDate(offerDoc);
        }

        /// <summary>
        /// When the type code is non-empty and equals the kind's document type, only the active
        /// numeration matching the kind's series counts; if there is none, the result is empty.
        /// Otherwise a shortcut is taken only when exactly one numeration is active, and with none
        /// or several active the result is empty.
        /// </summary>
        private string GetNumerationShortcut(OfferDocumentKind docKind, DocumentType docType)
        {
            if (docType.Code.Length > 0 && docKind.DocumentType == docType.Code)
            {
                var numeration = docType.DocumentNumerations.FirstOrDefault(x => x.Active && x.Shortcut == docKind.DocumentSeries);
                return numeration?.Shortcut ?? string.Empty;
            }
            else if (docType.DocumentNumerations.Where(x => x.Active).Count() == 1)
            {
                var numeration = docType.DocumentNumerations.FirstOrDefault(x => x.Active);
                return numeration.Shortcut;
            }

            return string.Empty;
        }

        /// <summary>
        /// Clears the number first, so with no numeration shortcut the document is left without a
        /// number. Otherwise the repository computes number, series, period and
        /// department-in-series from the document's fields. A missing contractor is passed as 0,
        /// and the not-issued flag as the inverse of IsIssued.
        /// </summary>
        private void FillDocumentNumber(OfferDocument doc, DocumentType docType)
        {
            doc.DocumentNumber.Value = string.Empty;

            if(string.IsNullOrEmpty(doc.DocumentNumerationShortcut.Value))
            {
                return;
            }

            var result = _documentNumberRepository.Value.GetDocAndSerieNo(doc.Id.Value,
                docType.Id,
                doc.DocumentNumerationShortcut.Value,
                _loginService.Value.CurrentUser.Id,
                doc.ContractorId.Value.GetValueOrDefault(),
                doc.DepartmentId.Value,
                doc.Currency.Value,
                !doc.IsIssued.Value,
                doc.IssueDate.Value,
                (int)doc.GetDocumentTable(),
                0);

            doc.DocumentNumber.Value = result.DocumentNumber;
            doc.SeriesNo.Value = result.SeriesNo;
            doc.Period.Value = result.Period;
            doc.DepartmentInSeries.Value = result.DepartmentInSeries;
        }
    }
}
