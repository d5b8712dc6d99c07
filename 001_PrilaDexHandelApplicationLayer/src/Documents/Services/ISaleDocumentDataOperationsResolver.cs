/*
 * Bundles everything that sale document operations use on top of the sale-base resolver. It adds
 * VAT registers, KSeF status, settings and departments, JPK_V7, advance invoices and their
 * settlement, vindication, corrections, file hub attachments, eArchive dictionary mapping,
 * transactions and contact-person email. Several members repeat interface types that lower
 * resolvers already expose.
 */
using PrilaDex.Common.Business.Interfaces.ContactPerson;
using PrilaDex.Common.Metadata.API.Repositories;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories;
using PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.ApplicationLayer.Interfaces.Validators;
using PrilaDex.Handel.Core.Interfaces.Repositories.Documents;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Dal.Repositories;
using PrilaDex.Handel.Dal.Repositories.Transactions;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.DTO.AdditionalFields;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using IChangeDocCharacterService = PrilaDex.Handel.Interfaces.Metadata.Services.IChangeDocCharacterService;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.Sales;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services;
using PrilaDex.Handel.Interfaces.Services.Contractors;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.Interfaces.Services.KSeF;
using PrilaDex.Handel.Interfaces.Services.Reservations;
using Symfonia.PL.Common.eArchive.API.Interfaces;
using Symfonia.PL.Vindication.ApplicationLayer.Interfaces;
using Unity;
using PrilaDex.Company.Interfaces.Services;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public interface ISaleDocumentDataOperationsResolver
    {
        /// <summary>
        /// This is the sale-base level. Common services such as LoginService are three BaseResolver
        /// steps away: sale base, then trade base, then common.
        /// </summary>
        ISaleBaseDocumentDataOperationsResolver BaseResolver { get; }

        /// <summary>
        /// The common resolver exposes the same type under the same name.
        /// </summary>
        IDocumentTypeRepository DocumentTypeRepository { get; }

        /// <summary>
        /// This property is typed as the concrete SaleVatRegistersRepository from the data-access
        /// layer, so any value must be that class or a subclass.
        /// </summary>
        SaleVatRegistersRepository VatRegistersRepository { get; }

        ITradeDbContextFactory TradeDbContextFactory { get; }

        IIssueSaleDocumentService IssueDocumentService { get; }

        /// <summary>
        /// BaseResolver also exposes this interface type under the same name.
        /// </summary>
        ISaleBaseDocumentBusinessService SaleBaseDocumentBusinessService { get; }

        IKsefStatusVerification KsefStatusVerification { get; }

        IIORecService IoRecService { get; }

        IReservationsService ReservationsService { get; }

        IAccountingSchemeRepository AccountingSchemeRepository { get; }

        IKsefSaleDocumentRepository KsefSaleDocumentRepository { get; }

        IKsefSettingsRepository KsefSettingsRepository { get; }

        IJPK_V7ServiceWithGui Jpk_v7ServiceWithGui { get; }

        /// <summary>
        /// The alias among the usings fixes this to the Handel metadata services interface, the
        /// same type that the common resolver's ChangeDocCharacterService has.
        /// </summary>
        IChangeDocCharacterService ChangeDocCharacterService { get; }

        IHmfNavigator HmfNavigator { get; }

        IMemoryElementsRepository MemoryElementsRepository { get; }

        IAdvanceInvoicePositionsService AdvanceInvoicePositionsService { get; }

        IRelatedAdvanceInvoiceRepository RelatedAdvanceInvoiceRepository { get; }

        IVindicationService VindicationService { get; }

        IVindicationValidation VindicationValidation { get; }

        IAdvanceInvoiceSettlementService AdvanceInvoiceSettlementService { get; }

        IKSefDepartmentsRepository KsefDepartmentsRepository { get; }

        /// <summary>
        /// BaseResolver exposes the same interface type as VatCalculationService.
        /// </summary>
        IVatCalculationService VatCalculationService { get; }

        IRegisterMethodService RegisterMethodService { get; }

        /// <summary>
        /// The trade-base resolver exposes this interface type as CorrectionDocService.
        /// </summary>
        ISaleDocumentCorrectionService SaleDocumentCorrectionService { get; }

        ISaleValidatorService SaleValidatorService { get; }

        IPositionVatUeService PositionVatUeService { get; }

        IProductRepository ProductRepository { get; }

        ISaleBasePositionUpdateService SaleBasePositionUpdateService { get; }

        IFileHubSendAttachmentsServiceWithGui FileHubSendAttachmentsServiceWithGui { get; }

        IFileHubSettingsService FileHubSettingsService { get; }

        ISaleDocumentRepository SaleDocumentRepository { get; }

        ICompanyDataService CompanyDataService { get; }

        /// <summary>
        /// SPService is typed as the concrete SalePositionsDataOperationService class.
        /// </summary>
        SalePositionsDataOperationService SPService { get; }

        IDocumentPositionsIndexer DocumentPositionsIndexer { get; }

        ITransactionRepository TransactionRepository { get; }

        /// <summary>
        /// The common resolver exposes the same interface type and name.
        /// </summary>
        IWorkParametersRepository WorkParametersRepository { get; }

        IContactPersonEmailService ContactPersonEmailService { get; }

        /// <summary>
        /// This property is typed as the concrete CorrectionViewerService class, not an interface.
        /// </summary>
        CorrectionViewerService CorrectionViewerService { get; }

        IBonusCorrectionDocumentRelationRepository BonusCorrectionDocumentRelationRepository { get; }

        /// <summary>
        /// The foreign-order resolver exposes the same interface type; ValidateAndAsk returns a
        /// MessageResult for the operation arguments.
        /// </summary>
        IDocumentNumberValidateService DocumentNumberValidateService { get; }

        /// <summary>
        /// The foreign-order resolver also exposes this interface type under the same name.
        /// </summary>
        IAmBasicDocumentService AmBasicDocumentService { get; }

        /// <summary>
        /// Maps dictionaries for the eArchive interfaces from the Lorvomex library.
        /// </summary>
        IHMeArchiveDictionaryMapper HMeArchiveDictionaryMapper { get; }
    }
}
