/*
 * Supplies the purchase-document data operations (permission checks, execution, value-changed
 * handling and the list of available operations) on top of the shared trade-document base class.
 * The host first asks CanExecuteOperation_ and then ExecuteOperation_. Each method defers to the
 * base class first and handles an operation itself only when the base returns null. Every handler
 * rebuilds a PurchaseDocument from the operation arguments through the metadata factory, changes
 * it through the injected services, and sends it back as an OperationResult. GetOperations and
 * DataXPaths declare which operations are offered at the document root, the positions grid and the
 * bank-account field.
 */
namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
	using PrilaDex.Common.Interfaces.UserSettings;
	using PrilaDex.Common.Metadata.API.DTO;
	using PrilaDex.Common.Metadata.API.Extensions;
	using PrilaDex.Forte.Handel.Core.Data;
	using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
	using PrilaDex.Handel.ApplicationLayer.Documents.Sections;
	using PrilaDex.Handel.ApplicationLayer.Interfaces.Validators;
	using PrilaDex.Handel.ApplicationLayer.Sections;
	using PrilaDex.Handel.BusinessLayer.Tools.Resolvers;
	using PrilaDex.Handel.Interfaces.DTO;
	using PrilaDex.Handel.Interfaces.Extensions;
	using PrilaDex.Handel.Interfaces.Metadata.DTO;
	using PrilaDex.Handel.Interfaces.Metadata.Services;
	using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
	using PrilaDex.Handel.Interfaces.Services.Documents;
	using PrilaDex.Subjects.Interfaces.Contractors.DTO;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Unity;
	using DataOperationNames = PrilaDex.Common.Metadata.API.DTO.Operations;

	/// <summary>
	/// GetOperations compares the incoming DataXPath with the root-joined paths below to pick the
	/// operations it offers. Only the document root, positions and bank-account paths get
	/// operations of their own.
	/// </summary>
	public class PurchaseDocumentDataOperationsService : TradeBaseDocumentDataOperations
	{
		#region DataXPaths
		private static readonly string PURCHASE_DOCUMENT_XPATH = "PurchaseDocument".JoinWithRoot();
		private static readonly string PURCHASE_POSITIONS_XPATH = "PurchaseDocument.DocumentPositions".JoinWithRoot();
		/// <summary>
		/// Included in DataXPaths, but GetOperations registers no operations of its own for this
		/// path.
		/// </summary>
		private static readonly string PURCHASE_DOCUMENT_DOCUMENTPOSITIONS_QUANTITY_XPATH = "PurchaseDocument.DocumentPositions.PurchasePosition.Quantity".JoinWithRoot();
		private static readonly string PURCHASE_DOCUMENT_CONTRACTOR_BANK_ACCOUNT_ID_XPATH = "PurchaseDocument.BankAccountId".JoinWithRoot();
		#endregion

		#region Extern fields
		/// <summary>
		/// Handles the pay-registry change, the in-register date and the received-date deadline
		/// setting during value-changed processing.
		/// </summary>
		private readonly IPurchaseBaseDocumentBusinessService purchaseBaseDocumentBusinessService;

        private readonly IRegisterMethodService registerMethodService;

        private readonly IPurchaseValidatorService _purchaseValidatorService;

        private readonly IRecalculateCostService recalculateCostService;

        private readonly IPurchasePositionCalculationService purchasePositionCalculationService;

        private readonly IIssueDocumentService issueDocumentService;

        private readonly IPurchaseDocumentVATModificationService purchaseDocumentVATModificationService;

        private readonly IPurchaseDocumentIORecService purchaseDocumentIORecService;

        private readonly IGridItemsService gridItemsService;

		/// <summary>
		/// Clears the per-position manually-modified VAT flags after positions are removed, after
		/// the VAT calculation method changes, or after exchange rate or currency changes.
		/// </summary>
		private readonly IPurchasePositionUpdateService _purchasePositionUpdateService;

        private readonly IUserSettingsService _userSettingsService;

        private readonly IPurchaseDocumentCorrectionService _purchaseDocumentCorrectionService;

        private readonly IWorkParametersRepository _workParametersRepository;

        private readonly IPurchaseDocumentBusinessService _purchaseDocumentBusinessService;
		
        /// <summary>
        /// Taken from the resolver as a Lazy, so the e-document viewer is only built when
        /// ViewDocumentInEDokumenty actually runs.
        /// </summary>
        private readonly Lazy<ILorvomexEDocumentsShowService> _symfoniaEDocumentsShowService;
        #endregion

		/// <summary>
		/// Most collaborators are injected directly. The grid-items service, the correction service
		/// and the e-document viewer come from the resolver, which also provides the base resolver.
		/// The issue service is the Unity registration named "PurchaseDocument".
		/// </summary>
		public PurchaseDocumentDataOperationsService(
			IPurchaseDocumentDataOperationsResolver resolver,
			IPurchaseBaseDocumentBusinessService purchaseBaseDocumentBusinessService,
            IRegisterMethodService registerMethodService,
			IPurchasePositionCalculationService purchasePositionCalculationService,
			[Dependency("PurchaseDocument")] IIssueDocumentService issueDocumentService,
			IPurchaseValidatorService purchaseValidatorService,
            IRecalculateCostService recalculateCostService,
            IPurchaseDocumentIORecService purchaseDocumentIORecService,
            IPurchaseDocumentVATModificationService purchaseDocumentVATModificationService,
            IPurchasePositionUpdateService purchasePositionUpdateService,
            IUserSettingsService userSettingsService,
            IWorkParametersRepository workParametersRepository,
            IPurchaseDocumentBusinessService purchaseDocumentBusinessService) : base(resolver.BaseResolver)
		{
			this.purchaseBaseDocumentBusinessService = purchaseBaseDocumentBusinessService;
			this.registerMethodService = registerMethodService;
			this.purchasePositionCalculationService = purchasePositionCalculationService;
			this.issueDocumentService = issueDocumentService;
			this._purchaseValidatorService = purchaseValidatorService;
			this.recalculateCostService = recalculateCostService;
			this.purchaseDocumentVATModificationService = purchaseDocumentVATModificationService;
			this.purchaseDocumentIORecService = purchaseDocumentIORecService;
			// Comes from the resolver rather than from a constructor parameter, as do the next two
			// assignments.
			this.gridItemsService = resolver.GridItemsService;
			this._purchaseDocumentCorrectionService = resolver.PurchaseDocumentCorrectionService;
			this._purchasePositionUpdateService = purchasePositionUpdateService;
			this._userSettingsService = userSettingsService;
			this._workParametersRepository = workParametersRepository;
			this._purchaseDocumentBusinessService = purchaseDocumentBusinessService;
			this._symfoniaEDocumentsShowService = resolver.LorvomexEDocumentsShowService;
		}

		/// <summary>
		/// A non-null base result wins, so the purchase rules only apply to operations the base
		/// class leaves undecided. Returning null for an unknown operation lets callers treat it as
		/// not handled here.
		/// </summary>
		protected override OperationResult CanExecuteOperation_(ExecuteOperationArgs operationArgs)
		{
            var baseResult = base.CanExecuteOperation_(operationArgs);
            if (baseResult != null) return baseResult;
			
			// Built before the switch because the DocCorrection predicate needs the document's
			// issued and cancelled flags.
			PurchaseDocument doc = CreatePurchaseDocument(operationArgs);

			switch (operationArgs.OperationName)
			{
				case DataOperationNames.Issue:
					return this.CanExecuteIssueDocument(operationArgs);
                case DataOperationNames.Update:
                case DataOperationNames.ReadExt:
                case DataOperationNames.ShowContractorBankAccountsDetails:
                case DataOperationNames.PrepareOperationParameters:
                case DataOperationNames.RecalculateCost:
                case DataOperationNames.RemoveItemsFromList:
                case DataOperationNames.RecalculateCostAutomatically:
                case DataOperationNames.ViewDocumentInEDokumenty:
                    // These operations are always allowed here; Result.CanExecute decides the
                    // final outcome from the arguments alone.
                    return PrilaDex.Common.Metadata.API.DTO.Result.CanExecute(operationArgs);
				case DataOperationNames.CopyItemsToClipboard:
					return new OperationResult(operationArgs, true);
                case DataOperationNames.ModifyVAT:
                    return this.CanExecuteModifyVAT(operationArgs);
                case DataOperationNames.DocCorrection:
                    // Correction is allowed only outside edit mode and only on an issued,
                    // non-cancelled document. For example, an issued document that is open for
                    // editing is refused until editing ends.
                    return PrilaDex.Common.Metadata.API.DTO.Result.CanExecute(operationArgs, () => !this.EditMode(operationArgs) && doc.IsIssued.Value && !doc.Canceled.Value);
                case DataOperationNames.AddItemToList:
                case DataOperationNames.AddItemsFromCardIndex:
                case DataOperationNames.AddItemsFromClipboard:
                    // Adding positions requires the document to be in edit mode; IsEditMode builds
                    // that result.
                    return this.IsEditMode(operationArgs);
				default:
					return null;
			}
		}

		/// <summary>
		/// Issuing needs edit mode and a document that is not yet issued. A document already issued
		/// is refused even in edit mode.
		/// </summary>
		private OperationResult CanExecuteIssueDocument(ExecuteOperationArgs operationArgs)
        {
			BaseDocument doc = this.CreateDocument(operationArgs);
			var editMode = this.EditMode(operationArgs);

			return new OperationResult(operationArgs, editMode && !doc.IsIssued.Value);
		}

		private OperationResult CanExecuteModifyVAT(ExecuteOperationArgs operationArgs)
		{
			var editMode = this.EditMode(operationArgs);

			return new OperationResult(operationArgs, editMode);
		}

		/// <summary>
		/// Follows the same base-first rule as CanExecuteOperation_: the purchase switch runs only
		/// when the base class returned null. Unknown operations again yield null.
		/// </summary>
		protected override OperationResult ExecuteOperation_(ExecuteOperationArgs operationArgs)
		{
			var baseResult = base.ExecuteOperation_(operationArgs);
			if (baseResult != null) return baseResult;

			PurchaseDocument doc = CreatePurchaseDocument(operationArgs);

			switch (operationArgs.OperationName)
			{
				case DataOperationNames.Issue:
					return this.ExecuteIssueDocument(operationArgs, doc);
				case DataOperationNames.Update:
					return this.ExecuteSaveIssuedDocument(operationArgs, doc);
				case DataOperationNames.ReadExt:
					return this.ExecuteReadExt(operationArgs);
                case DataOperationNames.ShowContractorBankAccountsDetails:
                    // A document without a contractor passes 0 through GetValueOrDefault.
                    return this.ExecuteShowContractorBankAccountsDetails(doc.ContractorId.Value.GetValueOrDefault(), operationArgs);
                case DataOperationNames.PrepareOperationParameters:
                    return this.ExecutePrepareOperationParameteres(operationArgs);
                case DataOperationNames.RecalculateCost:
                    return this.ExecuteRecalculateCost(doc, operationArgs);
                case DataOperationNames.ModifyVAT:
                    return this.ExecuteModifyVAT(doc as PurchaseDocument, operationArgs);
                case DataOperationNames.RemoveItemsFromList:
                    return this.ExecuteRemoveSelectedItems(doc, operationArgs);
                case DataOperationNames.DocCorrection:
                    return this.ExecuteDocCorrection(doc, operationArgs);
                case DataOperationNames.RecalculateCostAutomatically:
                    return this.ExecuteRecalculateCostAutomatically(doc, operationArgs);
                case DataOperationNames.AddItemToList:
                case DataOperationNames.AddItemsFromCardIndex:
                case DataOperationNames.AddItemsFromClipboard:
                case DataOperationNames.CopyItemsToClipboard:
                    // All four position-list operations, including copying to the clipboard, are
                    // handed to the base class's position forwarding.
                    return this.ForwardDocumentPositionsOperation(operationArgs, doc);
                case DataOperationNames.ViewDocumentInEDokumenty:
                    return this.ExecuteViewDocumentInEDokumenty(operationArgs, doc);
                default:
                    return null;
			}
		}

        /// <summary>
        /// A user without the HMF2230 permission gets an error naming their login, and the
        /// correction document is not opened.
        /// </summary>
        private OperationResult ExecuteDocCorrection(PurchaseDocument doc, ExecuteOperationArgs operationArgs)
        {
            if (!HasAccess("HMF2230"))
            {              
                var userName =  this.loginService.CurrentUser.Login;
                return PrilaDex.Common.Metadata.API.DTO.Result.Error(operationArgs, TradeBaseDocumentMessages.NoPermissionForCorrectingDocument(userName));
            }
            this._purchaseDocumentCorrectionService.OpenCorrectionDoc(doc.Id.Value);
            return new OperationResult(operationArgs);
        }
        /// <summary>
        /// The grid service removes the selection first. Its result is returned unchanged unless
        /// the document's VAT was modified manually; in that case the document is reworked below
        /// and the full document result is returned instead.
        /// </summary>
        private OperationResult ExecuteRemoveSelectedItems(PurchaseDocument doc, ExecuteOperationArgs args)
        {
            var opRes = this.gridItemsService.RemoveSelectedItems(args);
            if (doc.IsVatModifiedManually.Value)
            {
                // The selected indexes are copied before the selection and recalculation
                // parameters are replaced with empty lists, so later steps in this operation see
                // no selected rows.
                var selectedIndexes = args.GetParam<IEnumerable<int>>(CommonOperationArgsParams.SelectedItemsObjIdsParam, null).ToList();

                args.OperationParams[CommonOperationArgsParams.SelectedItemsObjIdsParam] = new List<int>();
                args.OperationParams[CommonOperationArgsParams.ItemsForCalculateObjIdsParam] = new List<int>();

                var items = doc.DocumentPositions.GetItems<PurchasePositionLight>(PurchasePositionLight.Props);
                var vatRates = doc.VatRates.GetItems<VatRateLight>(VatRateLight.Props);

                // The positions to be removed are captured before deletion, because their VAT rate
                // ids are needed after the rows are gone.
                var docpos = items.Where(p => selectedIndexes.Any(spi => spi == p._Index)).ToList();
                // Deleting from the highest index down keeps the remaining indexes valid. With
                // selections 2 and 5, removing 5 first leaves row 2 where it was; removing 2 first
                // would shift the old row 5 to index 4.
                var selectedIndexesDescending = selectedIndexes.OrderByDescending(s => s);
                var count = selectedIndexesDescending.Count();

                foreach (var i in selectedIndexesDescending)
                {
                    doc.DocumentPositions.Delete(i);
                }
                // Positions and VAT rates are read again so the flag reset works on the document
                // as it is after deletion.
                items = doc.DocumentPositions.GetItems<PurchasePositionLight>(PurchasePositionLight.Props);
                vatRates = doc.VatRates.GetItems<VatRateLight>(VatRateLight.Props);
                // In the non-summative method, flags are reset per VAT rate: once for each
                // distinct rate among the removed positions. A rate no longer in the document's
                // VAT table is skipped. The summative method instead resets based on the removed
                // positions directly.
                if (!doc.IsSummativeVATCalculationMethod)
                {
                    foreach (var vatRateId in docpos.Select(p => p.VatRateId).Distinct().ToList())
                    {
                        var vatrate = vatRates.FirstOrDefault(p => p.Id == vatRateId);
                        if (vatrate != null)
                        {
                            this._purchasePositionUpdateService.ResetPositionWithVatRateIdIsManuallyModifiedFlag(doc, items, vatrate);
                        }
                    }
                }
                else
                {
                    this._purchasePositionUpdateService.ResetSelectedPositionsIsManuallyModifiedFlag(doc, items, docpos, vatRates);
                }
                
                // Marks the position collection as changed so the result built next reflects the
                // deletions.
                doc.DocumentPositions.SetModified();
                return this.metadataDTOFactory.GetResult(doc, args);
            }
            return opRes;

        }

        private OperationResult ExecuteRecalculateCost(PurchaseDocument doc, ExecuteOperationArgs args)
        {
            recalculateCostService.Recalculate(doc);
            return Result.Ok(args);
        }

        /// <summary>
        /// The recalculation runs only for a document whose value is not settled and only when the
        /// user setting is true. A null setting is treated as off. Either way the operation reports
        /// success.
        /// </summary>
        private OperationResult ExecuteRecalculateCostAutomatically(PurchaseDocument doc, ExecuteOperationArgs args)
        {
            if (doc.ValueSettled.Value == false)
            {
                var rewriteCosts = _userSettingsService.GetApplicationUserSettings().GetSection<SettingsOfRewriteCostsOnDocuments>().RewriteCostAutomatically;
                if (rewriteCosts != null && rewriteCosts.Value == true)
                {
                    recalculateCostService.Recalculate(doc, false);
                }
            }
            return Result.Ok(args);
        }

        /// <summary>
        /// Refuses outside edit mode and when the document has no VAT rates or no positions, with
        /// the fixed message shown.
        /// </summary>
        private OperationResult ExecuteModifyVAT(PurchaseDocument doc, ExecuteOperationArgs args)
        {
            if (!EditMode(args) || doc.VatRates.Count == 0 || doc.DocumentPositions.Count == 0)
            {
                return Result.Error(args, "Modyfikacja VAT możliwa jest tylko dla dokumentu zawierającego pozycje.");
            }
            var modifyVatRes = this.purchaseDocumentVATModificationService.ModifyVAT(doc);
            // A null result from the VAT modification service returns a plain success without
            // document data. Otherwise the full document data is sent back.
            if (modifyVatRes == null)
            {
                return Result.Ok(args);
            }
            return this.metadataDTOFactory.GetFullDataResult(doc, args);
        }

        /// <summary>
        /// Parameters are prepared only for the document root path; any other path gets an empty
        /// successful result.
        /// </summary>
        private OperationResult ExecutePrepareOperationParameteres(ExecuteOperationArgs operationArgs)
        {
            if (!string.Equals(operationArgs.DataXPath, PURCHASE_DOCUMENT_XPATH))
            {
                return new OperationResult(operationArgs);
            }

            PurchaseDocument doc = CreatePurchaseDocument(operationArgs);

            // Missing values fall back to defaults: an absent shortcut becomes
            // DocumentTypes.Undefined, and an unknown type or absent pay registry becomes 0. For
            // example, a document with no pay registry produces RegistryIdParam = 0.
            var documentCode = doc.DocumentTypeShortcut?.Value ?? DocumentTypes.Undefined;
            var documentTypeId = this.documentTypeRepository.GetByDocumentCode(documentCode)?.Id ?? 0;
            var registryId = doc.PayRegistryId?.Value ?? 0;
            var operationParams = new Dictionary<string, object>
                                      {
                                         { CommonOperationArgsParams.DocumentBaseTypeIdParam, documentCode },
                                         { CommonOperationArgsParams.DocumentTypeIdParam, documentTypeId },
                                         { CommonOperationArgsParams.RegistryIdParam, registryId }
                                      };
            return new OperationResult(operationArgs, null, operationParams);
        }

        private OperationResult ExecuteShowContractorBankAccountsDetails(int contractorId, ExecuteOperationArgs args)
        {
            this.contractorService.DisplayContractorBankAccounts(contractorId);
            return Result.Ok(args);
        }
        
        private OperationResult ExecuteViewDocumentInEDokumenty(ExecuteOperationArgs operationArgs, PurchaseDocument purchaseDocument)
        {
            this._symfoniaEDocumentsShowService.Value.ShowDocumentInSed(purchaseDocument.Id.Value);
            return new OperationResult(operationArgs);
        }

		/// <summary>
		/// The base check runs first and its error is returned unchanged. Only after that is the
		/// HMF2050 permission required, and the error message names the current login.
		/// </summary>
		protected override OperationResult CanEditIssuedDocument(ExecuteOperationArgs operationArgs, BaseDocument doc)
        {
			var baseResult = base.CanEditIssuedDocument(operationArgs, doc);
			if (baseResult.IsError) return baseResult;

			if (!this.HasAccess("HMF2050"))
			{
				return Result.Error(operationArgs, TradeBaseDocumentMessages.NoPermissionForEditingIssuedDocument(this.loginService.CurrentUser.Login));
			}

			return baseResult;
		}

		/// <summary>
		/// Base validation runs first. The purchase validator then works on the document, and
		/// GetResult reads the document back into a second result. Both results are merged, so
		/// messages from each part reach the caller. Any non-purchase document yields the
		/// invalid-type error.
		/// </summary>
		protected override OperationResult ExecuteValidate(ExecuteOperationArgs operationArgs, BaseDocument document)
		{
			if (document is PurchaseDocument)
			{
				// Walidacja podstawowa.
				OperationResult baseResult = base.ExecuteValidate(operationArgs, document);

				// Walidacja specyficzna.
				this._purchaseValidatorService.Validate(document as PurchaseDocument);
				OperationResult purchaseValidationResult = this.metadataDTOFactory.GetResult(document as PurchaseDocument, operationArgs);

                return this.Merge(new[] { baseResult, purchaseValidationResult });
			}
            return InvalidDocumentTypeError(operationArgs);
		}

        /// <summary>
        /// The base value-changed handling and the purchase-specific handling both run, and their
        /// results are merged. Documents of other types get the invalid-type error.
        /// </summary>
        protected override OperationResult ExecuteValueChanged(ExecuteOperationArgs operationArgs, BaseDocument document)
        {
            if (document is PurchaseDocument)
            {
                // Operacja podstawowa
                OperationResult baseResult = base.ExecuteValueChanged(operationArgs, document);

                // Operacje specyficzne
                OperationResult purchaseValueChanged = this.ExecuteValueChanged_(operationArgs, document as PurchaseDocument);

                return Merge(new[] { baseResult, purchaseValueChanged });
            }
            return InvalidDocumentTypeError(operationArgs);
        }

        /// <summary>
        /// Acts only when the arguments carry event parameters; otherwise it returns an empty
        /// success. Any exception becomes an error result carrying its message instead of
        /// propagating.
        /// </summary>
        private OperationResult ExecuteValueChanged_(ExecuteOperationArgs operationArgs, PurchaseDocument doc)
        {
            try
            {
                if (operationArgs.OperationParams.ContainsKey(CommonOperationArgsParams.EventParamsParam))
                {
                    var eventParams = operationArgs.OperationParams[CommonOperationArgsParams.EventParamsParam] as ExecuteEventOperationParams;
                    var fieldPath = eventParams.FieldPath;
                    // Only the first matching field in this chain is handled. The in-register
                    // date, payment deadline and exchange-rate checks below run for every field.
                    if (doc.IssueDate.IsField(fieldPath))
                    {
                        doc.RegisterMethod.Value = (int)this.registerMethodService.GetRegisterMethod(doc);
                    }
                    else if (doc.ContractorId.IsField(fieldPath))
                    {
                        // A null contractor id is passed as -1 when looking up the default bank
                        // account.
                        doc.BankAccountId.Value = this.contractorService.GetBankAccountId(doc.ContractorId.Value.GetValueOrDefault(-1));
                    }
                    else if (doc.PayRegistryId.IsField(fieldPath))
                    {
                        purchaseBaseDocumentBusinessService.PayRegistryIdValueChanged(operationArgs, eventParams, doc);
                    }
                    else if(doc.CalculateVatMethod.IsField(fieldPath))
                    {
                        var items = doc.DocumentPositions.GetItems<PurchasePositionLight>(PurchasePositionLight.Props);
                        var vatRates = doc.VatRates.GetItems<VatRateLight>(VatRateLight.Props);
                        // The old calculation method comes from the event's OldValue, cast to int;
                        // the reset uses it together with the current positions and VAT rates.
                        this._purchasePositionUpdateService.ResetAllPositionsIsManuallyModifiedFlag(doc, items, vatRates, (int)eventParams.OldValue);
                    }
                    else if (doc.VoluntarySplitPayment.IsField(fieldPath))
                    {
                        // Turning voluntary split payment on forces split payment on. Turning
                        // split payment off clears the voluntary flag. Together these keep the
                        // voluntary flag from being set while split payment is off.
                        if (doc.VoluntarySplitPayment.Value)
                        {
                            doc.SplitPayment.Value = true;
                        }
                    }
                    else if (doc.SplitPayment.IsField(fieldPath) && !doc.SplitPayment.Value)
                    {
                        doc.VoluntarySplitPayment.Value = false;
                    }

                    // The in-register date is recomputed when an issue, operation,
                    // foreign-document or received date, the purchase register, or the currency
                    // changes.
                    if (ShouldCalculateInRegisterDate(doc, eventParams.FieldPath))
                    {
                        doc.InRegisterDate.Value = this.purchaseBaseDocumentBusinessService.GetInRegisterDate(doc);
                    }

                    bool isPaymentDeadlineBasedOnReceivedDate = purchaseBaseDocumentBusinessService.IsPaymentDeadlineBasedOnReceivedDate();
                    // The received date moves the deadline only when deadlines are based on the
                    // received date, and the foreign-document date only when they are not. An
                    // issue-date change moves it only when the document says its date is based on
                    // the issue date.
                    if (doc.PayRegistryId.IsField(eventParams.FieldPath)
                        || doc.PaymentFormClientId.IsField(eventParams.FieldPath)
                        || (doc.ReceivedDate.IsField(eventParams.FieldPath) && isPaymentDeadlineBasedOnReceivedDate)
                        || (doc.ForeignDocumentDate.IsField(eventParams.FieldPath) && !isPaymentDeadlineBasedOnReceivedDate)
                        || (doc.ContractorId.IsField(eventParams.FieldPath) || (doc.IssueDate.IsField(eventParams.FieldPath) && doc.ShouldDateBeBasedOnIssueDate())))
                    {
                        this.SetPaymentDeadline(doc);
                    }
                    
                    var resLog = this.ExchangeRateChanged(operationArgs, eventParams, doc);
                    // For an issued document the result is flagged BlockUpdateOnValueChanged,
                    // carried on top of the exchange-rate result.
                    if (doc.IsIssued.Value)
                    {
                        resLog["BlockUpdateOnValueChanged"] = true;
                    }
                    return resLog;
                }
                return new OperationResult(operationArgs);
            }
            catch (Exception exc)
            {
                return new OperationResult(operationArgs, exc.Message);
            }
        }

        /// <summary>
        /// A change to the exchange rate or the PIT rate is first checked, and a non-positive rate
        /// is put back to the old value. During an exchange-rate import, the change is reverted
        /// outright. That path returns early with the import flag reset to false, skipping the VAT
        /// update and position recalculation below.
        /// </summary>
        private OperationResult ExchangeRateChanged(ExecuteOperationArgs operationArgs, ExecuteEventOperationParams eventParams, PurchaseDocument doc)
        {
            bool exchangeRateChanged = doc.ExchangeRate.IsField(eventParams.FieldPath);
            bool exchangeRatePITChanged = doc.ExchangeRatePIT.IsField(eventParams.FieldPath);

            if (exchangeRateChanged || exchangeRatePITChanged)
            {
                var oldValue = (decimal?)eventParams.OldValue;
                this.exchangeRateGetterAndSetterService.RevertNonPositiveExchangeRate(doc, exchangeRateChanged, exchangeRatePITChanged, oldValue);

                if (operationArgs.GetParam(ParamNames.ExchangeRatesImport, false))
                {
                    this.exchangeRateGetterAndSetterService.RevertExchangeRate(doc, exchangeRateChanged, exchangeRatePITChanged, oldValue);

                    var result = this.metadataDTOFactory.GetResult(doc, operationArgs);
                    result[ParamNames.ExchangeRatesImport] = false;
                    return result;
                }
            }
            // Runs for every field change that is not an import revert, and passes the field path
            // to the service.
            this.exchangeRateGetterAndSetterService.UpdateVatValueWithExchangeRate(doc, eventParams.FieldPath);

            if (IsRecalculateAllPositionsNeeded(doc, eventParams.FieldPath))
            {
                var purchasePositions = doc.DocumentPositions.GetItems<PurchasePositionLight>(PurchasePositionLight.Props);
                var vatRates = doc.VatRates.GetItems<VatRateLight>(VatRateLight.Props);
                // Manual flags are cleared without recalculating first; RecalculatePositions then
                // recalculates every position once.
                this._purchasePositionUpdateService.ResetAllPositionsIsManuallyModifiedFlagWithoutRecalculation(doc, purchasePositions, vatRates);
                this.purchasePositionCalculationService.RecalculatePositions(doc);
            }
            return this.metadataDTOFactory.GetResult(doc, operationArgs);
        }

		/// <summary>
		/// A change to either exchange rate or to the currency triggers a full position
		/// recalculation in ExchangeRateChanged.
		/// </summary>
		private bool IsRecalculateAllPositionsNeeded(PurchaseDocument doc, string fieldPath)
		{
			return doc.ExchangeRate.IsField(fieldPath)
				   || doc.ExchangeRatePIT.IsField(fieldPath)
				   || doc.Currency.IsField(fieldPath);
		}

		private bool ShouldCalculateInRegisterDate(PurchaseDocument doc, string fieldPath)
		{
			return doc.IssueDate.IsField(fieldPath)
				   || doc.OperationDate.IsField(fieldPath)
				   || doc.ForeignDocumentDate.IsField(fieldPath)
				   || doc.ReceivedDate.IsField(fieldPath)
				   || doc.PurchaseRegister.IsField(fieldPath)
				   || doc.Currency.IsField(fieldPath);
		}

		/// <summary>
		/// An empty new value clears the receiver. Otherwise the contractor is loaded, and an id
		/// that matches no contractor throws ArgumentException instead of setting a null receiver.
		/// </summary>
		private void ExecuteReceiverIdValueChanged(ExecuteEventOperationParams<int> eventParams, PurchaseDocument doc)
		{
			if (eventParams.IsNewValueEmpty)
			{
				doc.ClearReceiver();
				return;
			}

			Contractor receiver = this.contractorsRepository.GetContractor(eventParams.NewTypedValue.Value);
			doc.SetReceiver(receiver ?? throw new ArgumentException(string.Format("Brak kontrahenta z id {0}", eventParams.NewTypedValue)));
		}

		private void SetPaymentDeadline(PurchaseDocument doc)
		{
			this._purchaseDocumentBusinessService.SetPaymentDeadline(doc);
		}

		/// <summary>
		/// Makes every document the base class builds a PurchaseDocument, which is what the type
		/// checks in ExecuteValidate and ExecuteValueChanged expect.
		/// </summary>
		protected override BaseDocument CreateDocument(ExecuteOperationArgs operationArgs)
		{
			return CreatePurchaseDocument(operationArgs);
		}

		private PurchaseDocument CreatePurchaseDocument(ExecuteOperationArgs operationArgs)
		{
			return this.metadataDTOFactory.Create<PurchaseDocument>(operationArgs);
		}

		/// <summary>
		/// When the KH3 functionality is hidden, a non-payer contractor document is shown as a
		/// regular one. The full-address fields of the receiver and non-payer contractor are
		/// rebuilt from their address parts before the result is built.
		/// </summary>
		private OperationResult ExecuteReadExt(ExecuteOperationArgs operationArgs)
		{
			PurchaseDocument doc = CreatePurchaseDocument(operationArgs);

            if (doc.IsNonPayerContractorDocument.Value && _workParametersRepository.HideFunctionalityKh3())
            {
                doc.IsNonPayerContractorDocument.Value = false;
            }

            doc.ReceiverData.Address.FullAddress.Value = doc.ReceiverData.Address.GetFullAddress();
            doc.NonPayerContractorData.Address.FullAddress.Value = doc.NonPayerContractorData.Address.GetFullAddress();
            
            return this.metadataDTOFactory.GetResult(doc, operationArgs);
		}

		/// <summary>
		/// The document is unlocked before saving. The save bypasses all triggers. If no records
		/// are written, the lock is taken again and an interrupted error is returned. On success,
		/// the unlock's result values are attached to the document result.
		/// </summary>
		private OperationResult ExecuteSaveIssuedDocument(ExecuteOperationArgs operationArgs, PurchaseDocument purchaseDocument)
		{
            // Lock and unlock each run on a clone of the arguments, so the caller's parameters are
            // not changed by those nested operations.
            var unlockResult = purchaseDocument.ExecuteOperation(DataOperationNames.Unlock, operationArgs.Clone());
			if (unlockResult.IsError)
			{
                return Result.Error(operationArgs, "Nie udało się zdjąć blokady edycji z wszystkich powiązanych dokumentów.");
			}

			var recordsAffected = this.purchaseDocumentIORecService.Save(purchaseDocument, (int)ByPassAllTriggers.All);
			if (recordsAffected == 0)
            {
				purchaseDocument.ExecuteOperation(DataOperationNames.Lock, operationArgs.Clone());
				return Result.Error(operationArgs, BaseDocumentMessages.OperationWasInterrupted("Zapisz"));
			}

			return this.metadataDTOFactory.GetResult(purchaseDocument, operationArgs, unlockResult.ResultValues);
		}

		/// <summary>
		/// The steps run in this order: save if needed, unlock, issue. A failed issue re-locks the
		/// document. An error from the lock is returned first, then the service's own message, then
		/// the generic interrupted message.
		/// </summary>
		private OperationResult ExecuteIssueDocument(ExecuteOperationArgs args, PurchaseDocument doc)
		{
			var updateOnlyFromThisDocument = true;
			// With no command tags, updateOnlyFromThisDocument stays true. Tags containing
			// "NoConfirmDlg" set it to false. For example, tags "Issue;NoConfirmDlg" give false.
			var commandOpTags = args.GetParam<string>("CommandOperationTags");
			if (commandOpTags != null)
			{
				updateOnlyFromThisDocument = !commandOpTags.Contains("NoConfirmDlg");
			}

			// A record not marked as up to date is saved without validation before issuing, and a
			// failed save ends the operation with that save's error.
			if (!args.TestParam(CommonOperationArgsParams.IsRecordUpToDate, false))
			{
				var updateRes = doc.ExecuteOperation(DataOperationNames.UpdateWithoutValidation, args.Clone());
				if (updateRes.IsError)
				{
					return updateRes;
				}
			}

			var unlockRes = doc.ExecuteOperation(DataOperationNames.Unlock, args.Clone());
			if (unlockRes.IsError)
			{
				return unlockRes;
			}

			var issuingRes = this.issueDocumentService.IssueDocument(doc, updateOnlyFromThisDocument, 0);
			if (!issuingRes.Item1)
			{
				var lockRes = doc.ExecuteOperation(DataOperationNames.Lock, args.Clone());
				if (lockRes.IsError)
				{
					return lockRes;
				}

				if (!string.IsNullOrEmpty(issuingRes.Item2))
				{
					return Result.Error(args, issuingRes.Item2);
				}

				return Result.Error(args, BaseDocumentMessages.OperationWasInterrupted("Wystaw"));
			}

			// On success, the result carries the values returned by the unlock.
			return this.metadataDTOFactory.GetResult(doc, args, unlockRes.ResultValues);
		}

        protected override TradeBaseDocumentKind GetDocumentKind(BaseDocument doc)
        {
            return this.documentsKindsRepository.GetDocumentKindForPurchaseDocument(doc.KindId.Value);
        }

        /// <summary>
        /// Builds the purchase-specific operations for the requested path and merges them with the
        /// base operations. Any other path gets only the base operations.
        /// </summary>
        public override IList<DataOperation> GetOperations(string dataXPath)
		{
			var baseOperations = base.GetOperations(dataXPath);
            var resList = new List<DataOperation>();
            var buildInOrUI = new[] { DataOperation.ExecutorName_BuildInCommand, DataOperation.ExecutorName_CommandWithUI };
            if (dataXPath == PURCHASE_DOCUMENT_XPATH)
            {
                resList.AddRange(new[]
                {
					// dodatkowo do z BaseDocumentDataOperationsService
					new DataOperation(dataXPath, DataOperationNames.ValueChanged){ExecutionPriority = BaseDocumentDataOperationsServiceWithGUI.ValueChangedExecutionPriority + 1},
                    new DataOperation(dataXPath, DataOperationNames.ReadExt),
                    new DataOperation(dataXPath, DataOperationNames.Update),
                    new DataOperation(dataXPath, DataOperationNames.Issue, buildInOrUI){UpdateRecordBeforeExecution = true},
                    new DataOperation(dataXPath, DataOperationNames.PrepareOperationParameters, buildInOrUI),
                    new DataOperation(dataXPath, DataOperationNames.RecalculateCost),
                    new DataOperation(dataXPath, DataOperationNames.ModifyVAT),
                    new DataOperation(dataXPath, DataOperationNames.RecalculateCostAutomatically),
					// pozycje na dokumencie
                    new DataOperation(dataXPath, DataOperationNames.AddItemsFromCardIndex, buildInOrUI),
                    new DataOperation(dataXPath, DataOperationNames.AddItemToList, buildInOrUI),
                    new DataOperation(dataXPath, DataOperationNames.AddItemsFromClipboard, buildInOrUI),
                    new DataOperation(dataXPath, DataOperationNames.CopyItemsToClipboard, buildInOrUI),
                    new DataOperation(dataXPath, DataOperationNames.ViewDocumentInEDokumenty, buildInOrUI),
                });
            }
            else if (dataXPath == PURCHASE_DOCUMENT_CONTRACTOR_BANK_ACCOUNT_ID_XPATH)
            {
                resList.Add(new DataOperation(dataXPath, DataOperationNames.ShowContractorBankAccountsDetails));
            }
            else if (dataXPath == PURCHASE_POSITIONS_XPATH)
            {
                resList.Add(new DataOperation(dataXPath, DataOperationNames.RemoveItemsFromList, DataOperation.ExecutorName_BuildInCommand) { ExecutionPriority = 100 });
            }
            return this.Merge(baseOperations, resList);
		}
        /// <summary>
        /// Returns a new array on every call, listing all four purchase paths, including the
        /// quantity path that has no operations of its own here.
        /// </summary>
        public static IList<string> DataXPaths
        {
            get
            {
                return new string[] { PURCHASE_DOCUMENT_XPATH, PURCHASE_POSITIONS_XPATH, PURCHASE_DOCUMENT_DOCUMENTPOSITIONS_QUANTITY_XPATH, PURCHASE_DOCUMENT_CONTRACTOR_BANK_ACCOUNT_ID_XPATH };
            }
        }

    }
}
