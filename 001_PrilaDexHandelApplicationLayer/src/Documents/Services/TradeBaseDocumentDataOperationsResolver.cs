/*
 * Gathers twelve services and repositories into one object that implements
 * ITradeBaseDocumentDataOperationsResolver, so consumers receive a single dependency instead of
 * many. The constructor takes every collaborator and stores each in a read-only property. Callers
 * then read whichever property they need. The class has no logic of its own and keeps no state
 * besides these references.
 */
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.Departments;
using PrilaDex.Handel.Interfaces.Services.Documents;
using System.Diagnostics.CodeAnalysis;


namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    /// <summary>
    /// Coverage tools skip this class, since it only stores references and has no branches to test.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class TradeBaseDocumentDataOperationsResolver : ITradeBaseDocumentDataOperationsResolver
    {
        /// <summary>
        /// Each property has a private setter, so within the shown code only the constructor
        /// assigns it. The value stays fixed for the object's lifetime unless the class itself
        /// reassigns it.
        /// </summary>
        public IBaseDocumentDataOperationsResolver BaseResolver { get; private set; }
        public IDocumentsKindsRepository DocumentsKindsRepository { get; private set; }
        public ICashRegistryRepository CashRegistryRepository { get; private set; }
        public IDepartmentRepository DepartmentRepository { get; private set; }

        public IPaymentFormRepository PaymentFormsRepository { get; private set; }
        public IPaymentRegistryValidationServiceWithGUI PaymentRegistryValidationService { get; private set; }
        public IExchangeRateGetterAndSetterService ExchangeRateGetterAndSetterService { get; private set; }
        public ISalePositionCalculationService SalePositionCalculationService { get; private set; }
        public ISaleDocumentCorrectionService CorrectionDocService { get; private set; }
        /// <summary>
        /// ShowMessage and PopupUIService let code that holds only this resolver reach message and
        /// popup services without being given them separately.
        /// </summary>
        public IShowMessage ShowMessage { get; private set; }
        public IPopupUIService PopupUIService { get; private set; }
        public ITradeBasePositionCalculationService TradeBasePositionCalculationService { get; private set; }
        /// <summary>
        /// The twelve parameters match the twelve properties one to one. This suits a dependency
        /// injection container that builds the object from its registrations.
        /// </summary>
        public TradeBaseDocumentDataOperationsResolver(IBaseDocumentDataOperationsResolver baseResolver,
                                                       IDocumentsKindsRepository documentsKindsRepository,
                                                       ICashRegistryRepository cashRegistryRepository,
                                                       IDepartmentRepository departmentRepository,
                                                       IPaymentFormRepository paymentFormsRepository,
                                                       IPaymentRegistryValidationServiceWithGUI paymentRegistryValidationService,
                                                       IExchangeRateGetterAndSetterService exchangeRateGetterAndSetterService,
                                                       ISalePositionCalculationService salePositionCalculationService,
                                                       ISaleDocumentCorrectionService correctionDocService,
                                                       IShowMessage showMessage,
                                                       IPopupUIService popupUIService,
                                                       ITradeBasePositionCalculationService tradeBasePositionCalculationService)
        {
            // Each argument is stored as passed, without any null check, so a null argument
            // surfaces only when a consumer uses that property. The assignments do not depend on
            // each other, so their order does not matter.
            BaseResolver = baseResolver;
            DocumentsKindsRepository = documentsKindsRepository;
            CashRegistryRepository = cashRegistryRepository;
            DepartmentRepository = departmentRepository;
            PaymentFormsRepository = paymentFormsRepository;
            PaymentRegistryValidationService = paymentRegistryValidationService;
            ExchangeRateGetterAndSetterService = exchangeRateGetterAndSetterService;
            SalePositionCalculationService = salePositionCalculationService;
            CorrectionDocService = correctionDocService;
            ShowMessage = showMessage;
            PopupUIService = popupUIService;
            TradeBasePositionCalculationService = tradeBasePositionCalculationService;
        }
    }
}
