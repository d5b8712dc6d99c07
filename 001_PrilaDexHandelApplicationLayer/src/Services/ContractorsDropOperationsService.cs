/*
 * Serves the contractor drop-down at the "ContractorsShort" path by extending a shared drop-down
 * operations service. The constructor adds the path and three operations, each with its handler,
 * to that injected service. All four IDataOperationsService members then simply forward to it.
 * ExecuteOpen opens the HMF contractor chooser in single or multi mode. ExecuteNew checks the edit
 * permission and then opens the contractor form in new state.
 */
using PrilaDex.App.Interfaces.DTO;
using PrilaDex.App.Interfaces.Enums;
using PrilaDex.App.Interfaces.Links;
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.HmfInterop;
using System.Collections.Generic;
using System.Linq;
using System;

namespace PrilaDex.Handel.ApplicationLayer.Services;

public class ContractorsDropOperationsService : IDataOperationsService
{
    /// <summary>
    /// Permission key checked before a new contractor may be created.
    /// </summary>
    private const string EditContractorPermission = "0C33B1FB-24DC-4F78-A3AF-5B241F21D3A7";

    /// <summary>
    /// Builds a new single-element array on each access.
    /// </summary>
    public static IEnumerable<string> DataXPaths => new[] { new object[] { "ContractorsShort" }.JoinWithRoot() };
    private IDropDownOperationsService DataOperationsService { get; set; }
    private ICardIndexFormsNavigator FormsNavigator { get; set; }
    private IHmfNavigator HmfNavigator { get; set; }
    public IOperationsPermissionsService OperationsPermissionsService { get; }

    public ContractorsDropOperationsService(IDropDownOperationsService dataOperationsService,
        ICardIndexFormsNavigator cardIndexFormsNavigator, IHmfNavigator hmfNavigator, IOperationsPermissionsService operationsPermissionsService)
    {
        DataOperationsService = dataOperationsService;
        FormsNavigator = cardIndexFormsNavigator;
        HmfNavigator = hmfNavigator;
        OperationsPermissionsService = operationsPermissionsService;
        // Each construction appends to the injected service's shared lists, so routing depends on
        // this registration running before any forwarded call.
        DataOperationsService.DataXPaths.AddRange(DataXPaths);
        // The two card index entries share a caption and a handler, and differ only in LinkType
        // and tags; ExecuteOpen reads the link type from the arguments.
        DataOperationsService.Operations.AddRange(new[]
        {
            new DropDownOperation("NewItem", "Nowy", LinkType.SingleLink, ExecuteNew, new[] { "NewItem" }),
            new DropDownOperation("OpenCardIndex1", "Kartoteka", LinkType.SingleLink, ExecuteOpen, new[] { "CardIndex", "SingleLink" }),
            new DropDownOperation("OpenCardIndex2", "Kartoteka", LinkType.MultiLink, ExecuteOpen, new[] { "CardIndex", "MultiLink" }),
        });
    }

    private OperationResult ExecuteOpen(ExecuteOperationArgs operationArgs)
    {
        ILinkClient? linkClient = operationArgs.GetParam<ILinkClient>("LinkClient");
        object? useLinkActionParam = operationArgs.GetParam<object>("UseLinkAction");
        LinkType? linkType = operationArgs.GetParam<LinkType?>("LinkType");
        // If UseLinkAction is missing or not an Action<UseLinkData>, no chooser opens but a
        // success result is still returned.
        if (useLinkActionParam is Action<UseLinkData> useLinkAction)
        {
            // Only an explicit MultiLink selects several contractors; a missing link type or
            // SingleLink opens the single chooser.
            if (linkType.HasValue && linkType!.Value == LinkType.MultiLink)
            {
                HmfNavigator.ChooseContractors(linkClient, useLinkAction);
            }

            else
            {
                HmfNavigator.ChooseContractor(linkClient, useLinkAction);
            }
        }

        return new OperationResult(operationArgs);
    }

    private OperationResult ExecuteNew(ExecuteOperationArgs operationArgs)
    {
        var permission = OperationsPermissionsService
            .GetPermissionsData(new[] { EditContractorPermission })
            .FirstOrDefault();

        // A missing permission entry does not block creation; only an entry that denies access
        // does.
        if (permission != null && !permission.Access)
        {
            // Returns an error result with a Polish message and no nested results.
            return Result.Error(operationArgs, "Brak uprawnień: Zmiana danych kontrahentów.", Array.Empty<OperationResult>());
        }

        ILinkClient? linkClient = operationArgs.GetParam<ILinkClient>("LinkClient");
        object? useLinkAction = operationArgs.GetParam<object>("UseLinkAction");
        // Opens the "Kontrahent" form in new state for the link client and passes UseLinkAction
        // through unchanged, even when it is null.
        var formArgs = new OpenEditFormArgs("Kontrahent",FormState.NewState, linkClient);
        formArgs.SetParam("DataName", "Contractor");
        formArgs.SetParam("TableName", "KH");
        formArgs.SetParam("UseLinkAction", useLinkAction);
        var result = FormsNavigator.OpenForm(formArgs);
        // Wraps the navigator's result in the operation result.
        return new OperationResult(operationArgs, result);
    }

    #region IDataOperationsService

    /// <summary>
    /// Forwards to the shared service, which handles the operations registered in the constructor.
    /// </summary>
    public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
    {
        return DataOperationsService.CanExecuteOperation(operationArgs);
    }

    public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
    {
        return DataOperationsService.ExecuteOperation(operationArgs);
    }

    public IList<DataOperation> GetOperations(string dataXPath)
    {
        return DataOperationsService.GetOperations(dataXPath);
    }

    public DataOperation GetOperation(string dataXPath, string operationName)
    {
        return DataOperationsService.GetOperation(dataXPath, operationName);
    }

    #endregion
}
