/*
 * Adds product-link drop-down actions to a shared IDropDownOperationsService and then forwards
 * every IDataOperationsService call to that service. The constructor registers the product-list
 * data path and three named operations. Each operation carries a private handler, which the shared
 * service invokes when the operation runs. One handler opens a product chooser in single-item or
 * multi-item mode and passes it the caller's callback. The other checks a permission and, if the
 * check passes, opens a new-product edit form. The constructor's registration must happen before
 * any of the delegating methods can find these operations.
 */
using PrilaDex.Users.Interfaces.Services;
using PrilaDex.App.Interfaces.Enums;
using PrilaDex.App.Interfaces.Links;
using PrilaDex.App.Interfaces.DTO;
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.HmfInterop;
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public class BaseDocumentDropOperationsService : IDataOperationsService
    {
        /// <summary>
        /// Owns the operation and data-path lists; all four public methods delegate to it, so this
        /// class holds no lookup state itself.
        /// </summary>
        private readonly IDropDownOperationsService dataOperationsService;
        private readonly ICardIndexFormsNavigator formsNavigator;
        private readonly IHmfNavigator hmfNavigator;
        private readonly IDataToValuesService dataToValuesService;
        private readonly IPermissionsManager permissionsManager;
        private readonly ILoginService loginService;

        /// <summary>
        /// Builds a new one-element array on each read; the constructor copies it into the shared
        /// service.
        /// </summary>
        public static IEnumerable<string> DataXPaths
        {
            get { return new[] { "ProductsShort2".JoinWithRoot() }; }
        }

        public BaseDocumentDropOperationsService(
            IDropDownOperationsService dataOperationsService,
            IDataToValuesService dataToValuesService,
            ICardIndexFormsNavigator cardIndexFormsNavigator,
            IHmfNavigator hmfNavigator,
            IPermissionsManager permissionsManager,
            ILoginService loginService)
        {
            this.dataOperationsService = dataOperationsService;
            this.dataToValuesService = dataToValuesService;
            formsNavigator = cardIndexFormsNavigator;
            this.hmfNavigator = hmfNavigator;
            this.permissionsManager = permissionsManager;
            this.loginService = loginService;
            // AddRange appends to the injected service's lists. If the same instance were passed
            // to a second construction, the entries would be added twice.
            this.dataOperationsService.DataXPaths.AddRange(DataXPaths);
            // OpenCardIndex1 and OpenCardIndex2 have the same caption and the same handler and
            // differ only in LinkType. ExecuteOpen reads the LinkType parameter from the call
            // arguments to pick the chooser mode.
            this.dataOperationsService.Operations.AddRange(new[]
            {
                new DropDownOperation("NewItem", "Nowy", LinkType.SingleLink, ExecuteNew, new [] { "NewItem" }),
                new DropDownOperation("OpenCardIndex1", "Kartoteka", LinkType.SingleLink, ExecuteOpen, new [] { "CardIndex", "SingleLink" }),
                new DropDownOperation("OpenCardIndex2", "Kartoteka", LinkType.MultiLink, ExecuteOpen, new [] { "CardIndex", "MultiLink" })
            });
        }

        /// <summary>
        /// Does nothing unless the UseLinkAction parameter is an Action&lt;UseLinkData&gt;. In
        /// every case it returns a plain result and never an error.
        /// </summary>
        private OperationResult ExecuteOpen(ExecuteOperationArgs operationArgs)
        {
            var linkClient = operationArgs.GetParam<ILinkClient>("LinkClient", null);
            var useLinkAction = operationArgs.GetParam<object>("UseLinkAction", null);
            var linkType = operationArgs.GetParam<LinkType?>("LinkType", null);
            if (useLinkAction is Action<UseLinkData> useLinkDataHandler) //jeżeli wywołał okno przekaż jako callback handler
            {
                // A LinkType of MultiLink opens the multi-product chooser. A missing LinkType, or
                // any other value, falls through to the single-product chooser.
                if (linkType.HasValue && linkType.Value == LinkType.MultiLink)
                {
                    hmfNavigator.ChooseProducts(linkClient, useLinkDataHandler);
                }
                else
                {
                    hmfNavigator.ChooseProduct(linkClient, useLinkDataHandler);
                }
            }
            return new OperationResult(operationArgs);
        }

        private OperationResult ExecuteNew(ExecuteOperationArgs operationArgs)
        {
            // The permission code passed to VerifyAccess2; the code reads only the count of the
            // collection it returns.
            var requiredPermission = @"HMF2080";
            var permissions = permissionsManager.VerifyAccess2(requiredPermission);
            // An empty collection means the user lacks access. The method returns an error naming
            // the current login before it reads the link parameters or opens any form.
            if (permissions.Count == 0)
            {
                var currentUserLogin = loginService.CurrentUser.Login;
                var message = @"Użytkownik '" + currentUserLogin + @"' nie ma prawa modyfikacji danych oraz dodawania nowego towaru.";

                return Result.Error(operationArgs, message);
            }

            var linkClient = operationArgs.GetParam<ILinkClient>("LinkClient", null);
            var useLinkAction = operationArgs.GetParam<object>("UseLinkAction", null);
            // The form opens in NewItem state, bound to the caller's link client. UseLinkAction is
            // forwarded unchanged, whatever its type or value, even null.
            OpenEditFormArgs editFormArgs = new OpenEditFormArgs("Towar", FormState.NewItem, linkClient);
            editFormArgs.SetParam("DataName", "Product");
            editFormArgs.SetParam("TableName", "TW");
            editFormArgs.SetParam("UseLinkAction", useLinkAction);
            CardIndexViewOpenResult editForm = formsNavigator.OpenForm(editFormArgs);
            return new OperationResult(operationArgs, editForm);
        }

        /// <summary>
        /// This method and the three below pass straight through to the shared service, which holds
        /// the operations registered in the constructor.
        /// </summary>
        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            return dataOperationsService.CanExecuteOperation(operationArgs);
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            return dataOperationsService.ExecuteOperation(operationArgs);
        }

        public IList<DataOperation> GetOperations(string dataXPath)
        {
            return dataOperationsService.GetOperations(dataXPath);
        }

        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            return dataOperationsService.GetOperation(dataXPath, operationName);
        }
    }
}
