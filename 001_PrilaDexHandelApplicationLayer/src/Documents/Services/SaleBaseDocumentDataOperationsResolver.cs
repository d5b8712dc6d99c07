/*
 * Gathers sixteen collaborators for sale-document work into one object that is handed around as
 * ISaleBaseDocumentDataOperationsResolver. The constructor receives every dependency and stores
 * each one unchanged in a property of the same role. Consumers then read whichever service they
 * need through the public getters. The class holds no other state and runs no logic of its own, so
 * no order of calls is required beyond construction.
 */
using System.Linq.Expressions;
using System.Windows.Threading;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using PrilaDex.Common;
using PrilaDex.Common.Metadata.API.Metadata;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.Services;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.Pricing;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using PrilaDex.Handel.Interfaces.Metadata.SystemOptions;
using PrilaDex.Users.Interfaces.Services;
using Symfonia.PL.Common.eArchive.API;
using Symfonia.PL.Vindication.ApplicationLayer.Vindication.StateHoverPopup;
using Symfonia.Common.Dictionaries;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.Interfaces.Services.Contractors;
using PrilaDex.CommonDocuments.Client.Validators;
using PrilaDex.Common.Business.Interfaces.Services;
using PrilaDex.Common.Business.Interfaces.SystemOption;
using PrilaDex.CommonDocuments.Client;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.Interfaces.Commands.Documents;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.CommonDocuments.Client.Validators.Line;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
  /// <summary>
  /// The attribute tells coverage tools to skip this class. It contains only property assignments,
  /// so there is no branching behaviour to measure.
  /// </summary>
  [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
  public class SaleBaseDocumentDataOperationsResolver : ISaleBaseDocumentDataOperationsResolver
  {
    /// <summary>
    /// Keeps the trade-level resolver as a single reference rather than copying its members into
    /// this class. Code that needs the shared, non-sale collaborators reaches them through this
    /// property.
    /// </summary>
    public ITradeBaseDocumentDataOperationsResolver BaseResolver { get; private set; }
    public ISellingPriceTypesRepository SellingPriceTypesRepository { get; private set; }
    public IPaymentFormRepository PaymentFormRepository { get; private set; }
    public IServiceFactory ServiceFactory { get; private set; }
    public IPopupUIService PopupUIService { get; private set; }
    public ISalePositionCalculationService PositionCalculationService { get; private set; }
    public IGridItemsService GridItemsService { get; private set; }
    public ISaleBaseDocumentBusinessService SaleBaseDocumentBusinessService { get; private set; }
    public IDocumentTypeService DocumentTypeService { get; private set; }
    public IPublishDocDataOperationService PublishDocDataOperationService { get; private set; }
    public IForeignOrderPositionService ForeignOrderPositionService { get; private set; }
    public ISaleDocumentConditionalConfirmationService SaleDocumentConditionalConfirmationService { get; private set; }
    public IVatCalculationService VatCalculationService { get; private set; }
    public IDocumentAllocator DocumentAllocator { get; private set; }
    /// <summary>
    /// This dependency is written with its full namespace path because no using directive above
    /// imports that namespace.
    /// </summary>
    public PrilaDex.Handel.ApplicationLayer.Profitability.Services.ProfitabilityDataOperationsService ProfitabilityDataOperationsService { get; private set; }
    public IContractorCacheService ContractorCacheService { get; private set; }

    /// <summary>
    /// Each parameter maps one-to-one onto the property with the matching name. Adding a
    /// collaborator therefore means adding a parameter here, a property above and an assignment
    /// below, and every caller that constructs this class directly must then pass the new argument.
    /// </summary>
    public SaleBaseDocumentDataOperationsResolver(ITradeBaseDocumentDataOperationsResolver baseResolver,
      ISellingPriceTypesRepository sellingPriceTypesRepository,
      IPaymentFormRepository paymentFormRepository,
      IServiceFactory serviceFactory,
      IPopupUIService popupUIService,
      ISalePositionCalculationService positionCalculationService,
      IGridItemsService gridItemsService,
      ISaleBaseDocumentBusinessService saleBaseDocumentBusinessService,
      IDocumentTypeService documentTypeService,
      IPublishDocDataOperationService publishDocDataOperationService,
      IForeignOrderPositionService foreignOrderPositionService,
      ISaleDocumentConditionalConfirmationService saleDocumentConditionalConfirmationService,
      IVatCalculationService vatCalculationService,
      IDocumentAllocator documentAllocator,
      PrilaDex.Handel.ApplicationLayer.Profitability.Services.ProfitabilityDataOperationsService profitabilityDataOperationsService,
      IContractorCacheService contractorCacheService)
    {
      // No argument is checked for null. A missing dependency is stored as null and only fails
      // later, when a consumer dereferences that property.
      this.BaseResolver = baseResolver;
      this.SellingPriceTypesRepository = sellingPriceTypesRepository;
      this.PaymentFormRepository = paymentFormRepository;
      this.ServiceFactory = serviceFactory;
      this.PopupUIService = popupUIService;
      this.PositionCalculationService = positionCalculationService;
      this.GridItemsService = gridItemsService;
      this.SaleBaseDocumentBusinessService = saleBaseDocumentBusinessService;
      this.DocumentTypeService = documentTypeService;
      this.PublishDocDataOperationService = publishDocDataOperationService;
      this.ForeignOrderPositionService = foreignOrderPositionService;
      this.SaleDocumentConditionalConfirmationService = saleDocumentConditionalConfirmationService;
      this.VatCalculationService = vatCalculationService;
      this.DocumentAllocator = documentAllocator;
      this.ProfitabilityDataOperationsService = profitabilityDataOperationsService;
      // This is the last of the sixteen assignments. Because every setter is private and only this
      // constructor assigns them, the references stay fixed for the object's lifetime.
      this.ContractorCacheService = contractorCacheService;
    }
  }
}
