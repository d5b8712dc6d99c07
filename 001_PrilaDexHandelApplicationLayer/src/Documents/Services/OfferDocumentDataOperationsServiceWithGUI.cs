/*
 * Extends the shared document operations service with operations specific to offer documents.
 * These are creating a foreign order from an issued offer, opening the offer's contact person
 * card, reacting to receiver and issue date edits, and deleting the offer from the buffer after
 * the user confirms. GetOperations advertises operations for particular offer XPaths.
 * CanExecuteOperation and ExecuteOperation dispatch by operation name and pass anything unmatched
 * to the base class. Each handler rebuilds the offer from the operation arguments through the
 * inherited _documentAllocator. Value-change handling turns the edited document back into a result
 * through _metadataDTOFactory.GetResult.
 */
using PrilaDex.Users.Interfaces.Services;
using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.Client.Controls;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using static PrilaDex.Handel.Interfaces.Metadata.Constants.DTONames;
using PrilaDex.Handel.Interfaces.Metadata.Constants;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.Base;
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Common.Interfaces.BasketProfile;
using PrilaDex.Handel.ApplicationLayer.Hmf.Services;
using PrilaDex.Handel.Interfaces;
using PrilaDex.Handel.Interfaces.Views;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.Core.Interfaces.Repositories.SystemSale;
using PrilaDex.Handel.Core.Interfaces.Services;
using PrilaDex.Handel.Interfaces.HmfInterop;
using IXFactoryResolver = PrilaDex.Handel.Interfaces.HmfInterop.IXFactoryResolver;
using PrilaDex.Handel.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Interfaces.Repositories.Products;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Repositories.Offers;
using PrilaDex.Handel.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Interfaces.Repositories.Sales;
using PrilaDex.Handel.Interfaces.Repositories.Warehouses;
using PrilaDex.Handel.Interfaces.Services;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.Interfaces.Services.ExchangeUnits;
using PrilaDex.Handel.Interfaces.Services.KSeF;
using PrilaDex.Handel.Interfaces.Services.Orders;
using PrilaDex.Handel.Interfaces.Services.OrganizationStructure;
using PrilaDex.Handel.Interfaces.Services.History;
using PrilaDex.Handel.Interfaces.Services.PackageRetouches;
using PrilaDex.Handel.Metadata.ApplicationLayer;
using PrilaDex.OnlineLicencing.Interfaces;
using PrilaDex.Common.Metadata.API.Tools.MD;
using PrilaDex.Common.Metadata.API.Repositories;
using Unity;
using PrilaDex.Handel.ApplicationLayer.Documents;
using PrilaDex.Common.Metadata.API.Interfaces;
using PrilaDex.Common.Dictionaries.API.Repositories;
using PrilaDex.Common.Metadata.API.Tools;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services.ContractorAccount;
using PrilaDex.Handel.Metadata.ApplicationLayer.DtoMappers;
using PrilaDex.Common.Metadata.ApplicationLayer.Server;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.App.Interfaces.BasUpdate;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
public class OfferDocumentDataOperationsServiceWithGUI
	:
	BaseDocumentDataOperationsServiceWithGUI
{
	#region ctor

	/// <summary>
	/// Every dependency except contractorService and basUpdateSubscription goes straight to the
	/// base constructor. Because xFactoryResolver carries Unity's OptionalDependency attribute,
	/// Unity passes null for it when it is not registered instead of failing the resolve.
	/// </summary>
	public OfferDocumentDataOperationsServiceWithGUI(

		IPopupUIService popupUIService,
		IDataMetadataService dataMetadataService,
		IMetadataDTOFactory metadataDTOFactory,
		IUIMetadataRepository uIMetadataRepository,
		IMetadataFormOpener metadataFormOpener,
		IServiceFactory serviceFactory,
		IWorkParametersRepository workParametersRepository,
		IPositionsDimensionsViewer positionsDimensionsViewer,
		IDocumentTypeRepository documentTypeRepository,
		IDocumentAllocator documentAllocator,
		IOperationsPermissionsService permissionsService,
		ILoginService loginService,
		IRelatedDocumentsViewer relatedDocumentsViewer,
		ICancelDocService cancelDocService,
		IDocumentContractorDataViewer documentContractorDataViewer,
		IDataToValuesService dataToValuesService,
		IAppSettingsProvider appSettingsProvider,
		IDocumentsInFkProtectionServiceWithGui documentsInFkProtectionService,
		IEditDocumentServiceWithGui editDocumentService,
		IWorkParametersRepository parametersRepository,
		ISaleDocumentRepository saleDocumentRepository,
		IShowMessage showMessage,
		ISalePositionCalculationService salePositionCalculationService,
		IForeignOrderRepository foreignOrderRepository,
		IModuleLicenceCodeProvider moduleLicenceCodeProvider,
		IIncompleteReservationsServiceWithGui incompleteReservationsService,
		IXmlCreationService xmlCreationService,
		IMainDataOperationsService mainDataOperationsService,
		IAmBasicDocumentService amBasicDocumentService,
		IHmfNavigator hmfNavigator,
		IPublishDocDataOperationService publishDocDataOperationService,
		ICopyPositionsFromClipboardService copyPositionsFromClipboardService,

		[OptionalDependency]
		IXFactoryResolver xFactoryResolver,

		IContractorService contractorService,
		IDimensioningService dimensioningService,
		IEntityHistoryService entityHistoryViewer,
		IOfferDocumentsRepository offerDocumentsRepository,
		IHMeArchiveDictionaryMapper eArchiveMapper,
		IBasUpdateSubscription basUpdateSubscription

		) : base(
			popupUIService,
			dataMetadataService,
			metadataDTOFactory,
			uIMetadataRepository,
			metadataFormOpener,
			serviceFactory,
			workParametersRepository,
			positionsDimensionsViewer,
			documentTypeRepository,

			documentAllocator,
			permissionsService,
			loginService,
			relatedDocumentsViewer,
			cancelDocService,
			documentContractorDataViewer,
			dataToValuesService,
			appSettingsProvider,
			documentsInFkProtectionService,
			editDocumentService,
			parametersRepository,
			saleDocumentRepository,
			showMessage,
			salePositionCalculationService,
			foreignOrderRepository,
			moduleLicenceCodeProvider,
			incompleteReservationsService,
			xmlCreationService,
			mainDataOperationsService,
			amBasicDocumentService,
			hmfNavigator,
			publishDocDataOperationService,
			copyPositionsFromClipboardService,

			xFactoryResolver,
			dimensioningService,
			entityHistoryViewer,
			offerDocumentsRepository,
			eArchiveMapper
		)
	{
		// The base constructor does not receive these two services, so they are kept here for
		// ReceiverIdChanged and DeleteFromBuffer.
		_contractorService = contractorService;
		_basUpdateSubscription = basUpdateSubscription;
	}

	#endregion

	private readonly IContractorService _contractorService;
	private readonly IBasUpdateSubscription _basUpdateSubscription;

	#region DataXPaths
	/// <summary>
	/// GetOperations matches these XPaths by plain string equality, so a caller's XPath must equal
	/// the JoinWithRoot result exactly for the offer-specific operations to appear.
	/// </summary>
	private static readonly string _offerDocumentRoot = "OfferDocument".JoinWithRoot();
	private static readonly string _offerRelatedDocumentXPath = new[] {"OfferDocument", "RelatedDocuments", "RelatedDocument",
		"Number"}.JoinWithRoot();
	private static readonly string _offerDeliveryAdressesXPath = new[] {"OfferDocument", "ReceiverAddressName"}.JoinWithRoot();
	private static readonly string _offerContactIdXPath = new[] {"OfferDocument", "ContactId"}.JoinWithRoot();

	/// <summary>
	/// A new list is built on every get. It holds the contractor name, document number and
	/// contractor id paths plus the four static XPaths above.
	/// </summary>
	public static IList<string> DataXPaths
	{
		get
		{
			var dataXPaths = new List<string>();
			dataXPaths.Add(new[] {"OfferDocument", "ContractorData", "Name"}.JoinWithRoot());
			dataXPaths.Add(new[] {"OfferDocument", "DocumentNumber"}.JoinWithRoot());
			dataXPaths.Add(new[] {"OfferDocument", "ContractorId"}.JoinWithRoot());
			dataXPaths.Add(_offerDocumentRoot);
			dataXPaths.Add(_offerDeliveryAdressesXPath);
			dataXPaths.Add(_offerRelatedDocumentXPath);
			dataXPaths.Add(_offerContactIdXPath);
			return dataXPaths;
		}
	}
	#endregion

	#region ExecuteOperation
	/// <summary>
	/// ShowContactPersonDetails is always reported as executable here. A missing contact is handled
	/// inside ExecuteShowContactPersonDetails by returning a plain result.
	/// </summary>
	public override OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
	{
		switch (operationArgs.OperationName)
		{
			case OperationNames.CreateForeignOrderDocumentForAllPos:
			case OperationNames.CreateForeignOrderDocumentForSelectedPos:
				return CanExecuteCreateForeignOrderDocument(operationArgs);

			case OperationNames.ShowContactPersonDetails:
				return new OperationResult(operationArgs, (object)true);


			default:
				return base.CanExecuteOperation(operationArgs);
		}
	}
	public override OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
	{

		switch (operationArgs.OperationName)
		{
			case OperationNames.CreateForeignOrderDocumentForAllPos:
				return ExecuteCreateForeignOrderDocumentForAllPos(operationArgs);

			case OperationNames.CreateForeignOrderDocumentForSelectedPos:
				return ExecuteCreateForeignOrderDocumentForSelectedPos(operationArgs);
			case OperationNames.ShowContactPersonDetails:
				return ExecuteShowContactPersonDetails(operationArgs);

			default:
				return base.ExecuteOperation(operationArgs);
		}
	}

	#endregion

	#region GetOperations
	/// <summary>
	/// Starts from the base operations, or from an empty list when the base returns null, and
	/// appends the offer entries. The plain CreateForeignOrderDocument entry matches neither switch
	/// in this class, so its check and its execution go to the base class.
	/// </summary>
	public override IList<DataOperation> GetOperations(string dataXPath)
	{
		IList<DataOperation> operations = base.GetOperations(dataXPath) ?? new List<DataOperation>();

		if (dataXPath == _offerDocumentRoot)
		{
			operations.Add(new DataOperation(dataXPath, OperationNames.CreateForeignOrderDocument, null));
			operations.Add(new DataOperation(dataXPath, OperationNames.CreateForeignOrderDocumentForAllPos, null));
			operations.Add(new DataOperation(dataXPath, OperationNames.CreateForeignOrderDocumentForSelectedPos, null));
		}

		if (dataXPath == _offerRelatedDocumentXPath)
		{
			operations.Add(new DataOperation(dataXPath, OperationNames.ShowRelatedDocument, null));
		}

		if (dataXPath == _offerContactIdXPath)
		{
			operations.Add(new DataOperation(dataXPath, OperationNames.ShowContactPersonDetails, null));
		}

		return operations;
	}
	#endregion

	/// <summary>
	/// A foreign order can be created only from an issued offer that is not being edited. For
	/// example, with IsEdited true the result is false even when the offer is issued.
	/// </summary>
	private OperationResult CanExecuteCreateForeignOrderDocument(ExecuteOperationArgs operationArgs)
	{
		var document = _documentAllocator.Create<OfferDocument>(operationArgs);

		// When OperationParams is null or the stored value is null, the offer counts as not
		// edited.
		bool isEdited = (bool?)operationArgs.OperationParams?[Constants.OperationParams.IsEdited] ?? false;
		bool isIssued = document.IsIssued.Value;

		return new OperationResult(operationArgs, !isEdited & isIssued);
	}

	private OperationResult ExecuteCreateForeignOrderDocumentForSelectedPos(ExecuteOperationArgs operationArgs)
	{
		return CreateForeingOrderDocument(operationArgs, false);
	}

	private OperationResult ExecuteCreateForeignOrderDocumentForAllPos(ExecuteOperationArgs operationArgs)
	{
		return CreateForeingOrderDocument(operationArgs, true);
	}

	/// <summary>
	/// The publish service builds the foreign order, either from all positions or from the selected
	/// ones. Its result is then handed to the inherited CopyDimensions together with the operation
	/// name and the ForeignOrderDocument DTO name.
	/// </summary>
	private OperationResult CreateForeingOrderDocument(ExecuteOperationArgs operationArgs, bool copyAllPositions)
	{
		OperationResult result = _publishDocDataOperationService.ExecuteCreateForeignOrderDocument(operationArgs, null, copyAllPositions);
		return CopyDimensions(operationArgs, result, OperationNames.CreateForeignOrderDocument,
		  DTONames.ForeignOrderDocument);
	}


	/// <summary>
	/// The base handling runs first. The offer-specific changes run second, and both results are
	/// merged through _dataToValuesService.
	/// </summary>
	protected override OperationResult ValueChanged(ExecuteOperationArgs operationArgs,
		bool editMode)
	{
		OperationResult valueChangedOfferResult = base.ValueChanged(operationArgs, editMode);
		OperationResult result = ExecuteValueChanged_(operationArgs);

		return OperationResult.Merge(_dataToValuesService, valueChangedOfferResult, result);
	}

	private OperationResult ExecuteValueChanged_(ExecuteOperationArgs operationArgs)
	{
		var document = _documentAllocator.Create<OfferDocument>(operationArgs);

		// Without EventParams the document is returned unchanged, so only field-change events
		// trigger the receiver and date rules.
		if (operationArgs.OperationParams.ContainsKey(DataOperationParams.EventParams))
		{
			var eventParams = operationArgs.OperationParams[DataOperationParams.EventParams] as ExecuteEventOperationParams;
			if (document.ReceiverId.IsField(eventParams.FieldPath, strict:false))
			{
				ReceiverIdChanged(document, eventParams);
			}
			else if (document.IssueDate.IsField(eventParams.FieldPath, strict:false))
			{
				// Editing the issue date overwrites the operation date with the same value. For
				// example, changing the issue date to the 5th sets the operation date to the 5th
				// as well.
				document.OperationDate.Value = document.IssueDate.Value;
			}
		}

		// The result is built from the document as modified here, so any changes made by
		// ChangeReceiver or the date copy are included.
		return _metadataDTOFactory.GetResult(document, operationArgs);
	}

	private void ReceiverIdChanged(OfferDocument doc, ExecuteEventOperationParams eventParams)
	{
		// The event values are typed as int with throwIfTypeNotMatch set. ChangeReceiver then
		// receives the old and new receiver ids as ints.
		var typedEventParams = eventParams.CreateTyped<int>(throwIfTypeNotMatch: true);
		_contractorService.ChangeReceiver(typedEventParams.OldTypedValue, typedEventParams.NewTypedValue, doc);
	}

	protected override OperationResult DeleteFromBuffer(ExecuteOperationArgs operationArgs)
	{
		var document = _documentAllocator.Create<OfferDocument>(operationArgs);

		// The user is asked a yes/no question first. Any answer other than Yes returns a false
		// result and leaves the repository untouched.
		if (_popupUIService.ShowMessage(
				"Czy na pewno usunąć z bufora dokument " + document.DocumentNumber.Value + "?",
				PossibleResults.YesNo,
				MessageType.Question) != MessageResult.Yes)
		{
			return Result.False(operationArgs);
		}

		// The IsEdited flag is read as a bool and passed to DeleteById together with the offer id.
		var isEditMode = operationArgs.GetParam<bool>(Constants.OperationParams.IsEdited);
		if (_offerDocumentsRepository.DeleteById(document.Id.Value, (isEditMode)))
		{
			// The delete notification for "OfferDocuments" is published only after the repository
			// reports a successful deletion. A failed deletion publishes nothing and returns
			// false.
			_basUpdateSubscription.Publish("OfferDocuments", document.Id.Value, OperationType.Delete);
		}
		else
		{
			return Result.False(operationArgs);
		}

		return Result.Ok(operationArgs);
	}

	private OperationResult ExecuteShowContactPersonDetails(ExecuteOperationArgs operationArgs)
	{
		var document = _documentAllocator.Create<OfferDocument>(operationArgs);
		// A null ContactId becomes 0 through GetValueOrDefault. Both 0 and negative ids return a
		// plain result without opening any form.
		int contactPersonIId = document.ContactId.Value.GetValueOrDefault();
		if (contactPersonIId <= 0)
		{
			return new OperationResult(operationArgs);
		}

		// Opens the "Kontakt" card in edit state for the contact id. The table and data name
		// parameters point it at the ContactPersons table and the ContactPerson DTO.
		var openArgs = new Common.Interfaces.CardIndex.OpenEditFormArgs("Kontakt", FormState.Edit, contactPersonIId);
		openArgs[OpenFormConstants.TABLE_NAME_PARAM] = TableNames.ContactPersons;
		openArgs[OpenFormConstants.DATA_NAME_PARAM] = DTONames.ContactPerson;

		_metadataFormOpener.CardIndexOpenForm(openArgs);

		return Result.Ok(operationArgs);
	}
}
}
