/*
 * Supplies the custom operations for contact person data at two paths. CreateOffer is offered on
 * the contact person itself, and ShowContractorDetails is offered on its ContractorId link.
 * GetOperations and GetOperation publish the definitions for each path. CanExecuteOperation and
 * ExecuteOperation each build a ContactPerson DTO from the arguments and switch on the operation
 * name. Names not handled here produce an error result with a Polish message.
 */
using PrilaDex.Users.Interfaces.Services;
using PrilaDex.App.Interfaces.Enums;
using PrilaDex.Common.Business.Interfaces.Metadata.DTO;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.Services.Offers;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Handel.ApplicationLayer.Services;

/// <summary>
/// Usługa obsługująca operacje na danych osoby kontaktowej.
/// </summary>
public class ContactPersonDataOperationsServiceWithGUI : IDataOperationsService
{
    private readonly IMetadataDTOFactory _metadataDTOFactory;

    private readonly IOperationsPermissionsService _permissionsService;
    private readonly ILoginService _loginService;
    private readonly IPopupUIService _popupUIService;

    /// <summary>
    /// Path of the contact person data itself, on which CreateOffer is offered.
    /// </summary>
    private static readonly string ContactPersonDataXPath = new object[] { 
        "ContactPerson"
    }.JoinWithRoot();

    /// <summary>
    /// Path of the contractor link inside the contact person, on which ShowContractorDetails is
    /// offered.
    /// </summary>
    private static readonly string ContactContractorDataXPath = new object[] { 
        "ContactPerson", "ContractorId"
    }.JoinWithRoot();

    /// <summary>
    /// The paths this service answers for; each access builds a new array.
    /// </summary>
    public static IList<string> DataXPaths => new[] { ContactPersonDataXPath, ContactContractorDataXPath }; 
    private readonly IContactOfferService _contactOfferService;

    public ContactPersonDataOperationsServiceWithGUI(IMetadataDTOFactory metadataDTOFactory, IOperationsPermissionsService permissionsService,
        ILoginService loginService, IPopupUIService popupUIService, IContactOfferService contactOfferService)
    {
        _metadataDTOFactory = metadataDTOFactory;
        _permissionsService = permissionsService;
        _loginService = loginService;
        _popupUIService = popupUIService;
        _contactOfferService = contactOfferService;
    }

    /// <summary>
    /// Metoda, dzięki której mogą zostać przekazane informacje focus'ie
    /// na temat wykonania danych operacji
    /// </summary>
    public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
    {
        var dto = _metadataDTOFactory.Create<ContactPerson>(operationArgs, true);
        switch (operationArgs.OperationName)
        {
            case "CreateOffer":
            {
                // CreateOffer is enabled only when the contact person has a non-zero Id.
                return new OperationResult(operationArgs, dto.Id.Value != 0);
            }
            case "ShowContractorDetails":
            {
                // The contractor details link is enabled only when the contact has a contractor.
                return new OperationResult(operationArgs, dto.HasContractor);
            }

            default:
                return ExecuteOperationNotImplemented(operationArgs);
        }
    }

    private OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
    {
        // The error message contains both the operation name and the data path.
        return new OperationResult(operationArgs, $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana", MessageSeverity.Error);
    }

    /// <summary>
    /// Metoda wykonująca daną komendę
    /// </summary>
    public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
    {
        var dto = _metadataDTOFactory.Create<ContactPerson>(operationArgs, true);
        switch (operationArgs.OperationName)
        {
            case "CreateOffer":
                {
                    return ExecuteCreateOffer(dto, operationArgs);
                }
            case "ShowContractorDetails":
                {
                    return ExecuteShowContractorDetails(dto, operationArgs);
                }
            default:
                return ExecuteOperationNotImplemented(operationArgs);
        }
    }

    private OperationResult ExecuteCreateOffer(ContactPerson dto, ExecuteOperationArgs operationArgs)
    {
        // Hands the contact's Id to the offer service to create a new offer document; the result
        // carries no extra data.
        _contactOfferService.CreateNewOfferDocument(contactId: dto.Id!.Value);

        return new OperationResult(operationArgs);
    }

    private OperationResult ExecuteShowContractorDetails(ContactPerson dto, ExecuteOperationArgs operationArgs)
    {
        // A contact without a contractor skips the permission check and returns a plain result.
        if (dto.HasContractor)
        {
            var permissions = _permissionsService.GetPermissionsData(new string[] { "{'Symfonia':'2140','SymfoniaERP':'6b12c9e0-7dde-425d-949b-e1bac2a03886'}" });
            // If any returned permission entry denies access, a warning naming the current user's
            // login is shown and a break result is returned. An empty list passes.
            if (permissions.Any(p => !p.Access))
            {
                _popupUIService.ShowWarning($"Użytkownik '{_loginService.CurrentUser.Login}' nie ma prawa przeglądania danych kontrahenta.");
                return Result.BreakOperations<ContactPerson>(operationArgs);
            }
        }

        return new OperationResult(operationArgs);
    }

    /// <summary>
    /// Pobranie definicji komendy o podanej nazwie dla podanej ścieżki do danych
    /// </summary>
    public DataOperation? GetOperation(string dataXPath, string operationName)
    {
        // CRUD operation names are not defined by this service, so null is returned for them.
        if (CRUDOperations.IsCRUD(operationName))
            return null;

        return GetOperations(dataXPath).GetOperationByName(operationName);
    }

    /// <summary>
    /// Pobranie definicji dostępnych komend dla podanej ścieżki do danych
    /// </summary>
    public IList<DataOperation> GetOperations(string dataXPath)
    {
        // Paths are compared by exact string equality with the precomputed paths.
        if (dataXPath == ContactPersonDataXPath)
        {
            return new List<DataOperation>
            {
                new DataOperation(dataXPath, "CreateOffer", "BuildIn")
            };
        }

        if (dataXPath == ContactContractorDataXPath)
        {
            return new List<DataOperation>
            {
                new DataOperation(dataXPath, "ShowContractorDetails", "BuildIn")
                {
                    // Defined as a single link with execution priority 100.
                    LinkType = LinkType.SingleLink,
                    ExecutionPriority = 100
                }
            };
        }

        // Any other path gets an empty list rather than null.
        return new List<DataOperation>();
    }
}
