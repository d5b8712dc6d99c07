/*
 * Decides whether the logged-on user may preview, edit or create a business entity named by a
 * data-name string, and for preview and edit opens the matching card-index form. A fixed table
 * maps each supported data name to an element type, form names and three permission strings. The
 * public checks look up that entry and test its permission through a per-instance permission
 * cache; the preview check also loads the record to check its contractor group, document type and
 * department. Show runs those checks, confirms the record exists, records it as last viewed and
 * opens the form, turning any failure into a popup and a false result. The cache is created on the
 * first check and dropped on logoff or when the current user's permissions change.
 */
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.Interfaces.Exceptions;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.Departments;
using PrilaDex.Handel.Interfaces.Services;
using PrilaDex.Subjects.Interfaces.Contractors.Permissions;
using PrilaDex.Common.Interfaces;
using PrilaDex.Users.Interfaces.Repositories;
using PrilaDex.Users.Interfaces.Services;
using System;
using System.Runtime.Caching;

namespace PrilaDex.Handel.ApplicationLayer.Services
{
    public class BusinessEntityViewer : IBusinessEntityViewer
    {
        /// <summary>
        /// Every dependency is wrapped in Lazy, so each service is resolved only on the first use
        /// of Value. The constructor itself resolves only the login service.
        /// </summary>
        readonly Lazy<ILoginService> _loginService;
        readonly Lazy<IPermissionsManager> _permissionsManager;
        readonly Lazy<IPermissionsRepository> _permissionsRepository;
        readonly Lazy<ICardIndexFormsNavigator> _cardIndexFormsNavigator;
        readonly Lazy<ICardIndexLastViewedItemsRepository> _lastViewedItemsRepository;
        readonly Lazy<IRelatedElementsRepository> _relatedElementsRepository;
        readonly Lazy<IDocumentAllocator> _documentAllocator;
        readonly Lazy<IContractorGroupPermissionRepository> _contractorGroupPermissionRepository;
        readonly Lazy<IDocumentTypePermissionRepository> _documentTypePermissionRepository;
        readonly Lazy<IDepartmentRepository> _departmentRepository;
        readonly Lazy<IPopupUIService> _popupUIService;
        /// <summary>
        /// Every cache entry is added with this policy. No expiration is set on it here, so entries
        /// leave when FreeCache drops the whole cache.
        /// </summary>
        readonly CacheItemPolicy _cachePolicy = new CacheItemPolicy();
        /// <summary>
        /// Null until the first VerifyAccess call that gets past the empty-permission shortcut.
        /// While it is non-null, PermissionsChanged is subscribed, and FreeCache relies on that
        /// pairing to unsubscribe exactly once.
        /// </summary>
        MemoryCache _permisionsCache = null;

        public BusinessEntityViewer(Lazy<ILoginService> loginService, Lazy<IPermissionsManager> permissionsManager,
            Lazy<IPermissionsRepository> permissionsRepository, Lazy<ICardIndexFormsNavigator> cardIndexFormsNavigator,
            Lazy<ICardIndexLastViewedItemsRepository> lastViewedItemsRepository, Lazy<IRelatedElementsRepository> relatedElementsRepository,
            Lazy<IDocumentAllocator> documentAllocator, Lazy<IContractorGroupPermissionRepository> contractorGroupPermissionRepository,
            Lazy<IDocumentTypePermissionRepository> documentTypePermissionRepository, Lazy<IDepartmentRepository> departmentRepository,
            Lazy<IPopupUIService> popupUIService)
        {
            _loginService = loginService;
            _permissionsManager = permissionsManager;
            _permissionsRepository = permissionsRepository;
            _cardIndexFormsNavigator = cardIndexFormsNavigator;
            _lastViewedItemsRepository = lastViewedItemsRepository;
            _relatedElementsRepository = relatedElementsRepository;
            _documentAllocator = documentAllocator;
            _contractorGroupPermissionRepository = contractorGroupPermissionRepository;
            _documentTypePermissionRepository = documentTypePermissionRepository;
            _departmentRepository = departmentRepository;
            _popupUIService = popupUIService;

            // Clears the cache at logoff, so the next user never receives answers cached for the
            // previous user.
            loginService.Value.UserLoggingOff += UserLoggingOff;
        }

        void UserLoggingOff(object sender, EventArgs e)
        {
            FreeCache();
        }

        void PermissionsChanged(object sender, PermissionsChangedEventArgs e)
        {
            // Only a change that lists the current user's id clears the cache. Changes for other
            // users leave the cached answers in place.
            if (e.UsersChangedPermissionsDictionary.ContainsKey(_loginService.Value.CurrentUser.Id))
                FreeCache();
        }

        /// <summary>
        /// Nulling the field and unsubscribing together keep the pair consistent: the next
        /// VerifyAccess sees null, creates a fresh cache and subscribes again. When the cache is
        /// already null nothing happens, so repeated events cannot unsubscribe twice.
        /// </summary>
        void FreeCache()
        {
            if (_permisionsCache != null)
            {
                _permisionsCache = null;
                _permissionsRepository.Value.PermissionsChanged -= PermissionsChanged;
            }
        }

        #region BusinessEntityViewer

        /// <summary>
        /// Maps a data name to its element type, form name, card-index name and its view, edit and
        /// create permissions. An unknown name returns null, which the public Verify methods turn
        /// into a PermissionDeniedException. For the contractor entry, the create permission is the
        /// same as the edit permission.
        /// </summary>
        ObjectTypeParams GetObjectTypeParams(string dataName)
        {
            switch (dataName)
            {
                case "Contractor":
                    return new ObjectTypeParams(RelatedElementType.Contractor, "Kontrahent", "Kontrahenci",
                        ContractorOperations.ViewContractor, ContractorOperations.EditContractor, ContractorOperations.EditContractor);
                case "Product":
                    return new ObjectTypeParams(RelatedElementType.Product, "Towar", "Towary",
                        "{'Symfonia':'2150','SymfoniaERP':'HMF2150'}", "{'Symfonia':'2080','SymfoniaERP':'HMF2080'}",
                        "{'Symfonia':'2080','SymfoniaERP':'HMF2080'}");
                case "SaleDocument":
                    return new ObjectTypeParams(RelatedElementType.SaleDocument, "Dokument sprzedaży", "Sprzedaż",
                        "{'Symfonia':'2130','SymfoniaERP':'HMF2130'}", "{'Symfonia':'2050','SymfoniaERP':'HMF2050'}",
                        "{'Symfonia':'2240','SymfoniaERP':'HMF2240'}");
                case "PurchaseDocument":
                    return new ObjectTypeParams(RelatedElementType.PurchaseDocument, "Dokument zakupu", "Zakup",
                        "{'Symfonia':'2358','SymfoniaERP':'HMF2358'}", "{'Symfonia':'2050','SymfoniaERP':'HMF2050'}",
                        "{'Symfonia':'2240','SymfoniaERP':'HMF2240'}");
                case "ForeignOrderDocument":
                    return new ObjectTypeParams(RelatedElementType.ForeignOrder, "Zamówienie obce", "Zamówienia obce",
                        "{'Symfonia':'2409','SymfoniaERP':'HMF2409'}", "{'Symfonia':'2261','SymfoniaERP':'HMF2261'}",
                        "{'Symfonia':'2261','SymfoniaERP':'HMF2261'}");
                case "InventoryDocument":
                    return new ObjectTypeParams(RelatedElementType.InventoryDocument, "Dokument magazynowy", "Magazyn",
                        "{'Symfonia':'2316','SymfoniaERP':'HMF2316'}", "{'Symfonia':'2315','SymfoniaERP':'HMF2315'}",
                        "{'Symfonia':'2318','SymfoniaERP':'HMF2318'}");
                case "OfferDocument":
                    // Offer has null permissions, so VerifyAccess grants every offer permission as
                    // long as someone is logged on.
                    return new ObjectTypeParams(RelatedElementType.Offer, "Oferta", "Oferty", null, null, null);
                default:
                    return null;
            }
        }

        /// <summary>
        /// GetObjectTypeParams builds a fresh instance of these per-entity settings on each call.
        /// Every entry in that table keeps the default true for SaveLastViewedItems.
        /// </summary>
        class ObjectTypeParams
        {
            public RelatedElementType ElementType { get; set; }

            public string FormName { get; set; }

            public string CardIndexName { get; set; }

            public string ViewPermission { get; set; }

            public string EditPermission { get; set; }

            public string CreatePermission { get; set; }

            public bool SaveLastViewedItems { get; set; }

            public ObjectTypeParams(RelatedElementType elementType, string formName, string cardIndexName,
                string viewPermission, string editPermission, string createPermission, bool saveLastViewedItems = true)
            {
                ElementType = elementType;
                FormName = formName;
                CardIndexName = cardIndexName;
                ViewPermission = viewPermission;
                EditPermission = editPermission;
                CreatePermission = createPermission;
                SaveLastViewedItems = saveLastViewedItems;
            }
        }

        /// <summary>
        /// Throws a plain Exception when nobody is logged on, even for an empty permission; after
        /// that, a null or empty permission is granted without any lookup. Example: the first call
        /// with a permission finds the cache null, creates it and subscribes to PermissionsChanged.
        /// It leaves access null, so it asks SafeVerifyAccess and stores the answer under the
        /// permission string. A second call with the same string returns the stored boolean without
        /// asking the manager.
        /// </summary>
        bool VerifyAccess(string permission)
        {
            if (!_loginService.Value.IsUserLoggedOn())
                throw new Exception("Użytkownik nie jest zalogowany.");
            if (string.IsNullOrEmpty(permission))
                return true;

            object access = null;
            if (_permisionsCache == null)
            {
                _permisionsCache = new MemoryCache(nameof(BusinessEntityViewer));
                _permissionsRepository.Value.PermissionsChanged += PermissionsChanged;
            }
            else
                access = _permisionsCache.Get(permission);
            if (access == null)
            {
                access = _permissionsManager.Value.SafeVerifyAccess(permission);
                _permisionsCache.Add(permission, access, _cachePolicy);
            }
            return (bool)access;
        }

        /// <summary>
        /// The preview or edit check runs first and throws on an unknown data name, so
        /// GetObjectTypeParams below returns non-null whenever it is reached. Exceptions from the
        /// checks, the existence test and opening the form are all caught. Permission denials are
        /// shown as a warning message and anything else as an error, and the method returns false
        /// instead of throwing.
        /// </summary>
        bool Show(int id, string dataName, bool edit)
        {
            try
            {
                if (edit)
                    VerifyAccessToEdit(id, dataName);
                else
                    VerifyAccessToPreview(id, dataName);

                ObjectTypeParams objectTypeParams = GetObjectTypeParams(dataName);

                // A missing record is raised as a permission denial, so the user sees a warning
                // rather than an error.
                if (_relatedElementsRepository.Value.CheckIfExist(id, objectTypeParams.ElementType) == false)
                    throw new PermissionDeniedException(BaseDocumentMessages.GetMissingEntityMessage(objectTypeParams.FormName, id));

                // The record is logged as last viewed before the form opens; the returned task is
                // not awaited here.
                if (objectTypeParams.SaveLastViewedItems)
                    _lastViewedItemsRepository.Value.SaveLastViewedItemsAsync(objectTypeParams.CardIndexName, id);

                OpenEditFormArgs openEditFormArgs = new OpenEditFormArgs(objectTypeParams.FormName, edit ? FormState.Edit : FormState.Preview, id);
                // The data name travels with the form arguments as the DataName named parameter.
                openEditFormArgs.NamedParams.Add("DataName", dataName);
                _cardIndexFormsNavigator.Value.OpenForm(openEditFormArgs);

                return true;
            }
            catch (Exception ex)
            {
                if (ex is PermissionDeniedException)
                    _popupUIService.Value.ShowMessage(ex.Message, Common.Interfaces.PossibleResults.OK, Common.Interfaces.MessageType.Warning, null);
                else
                    _popupUIService.Value.ShowError(ex.Message, null);
                return false;
            }
        }

        /// <summary>
        /// Builds a document object for the data name through the allocator; when the allocator
        /// yields none, no record-level check runs. With supplied data the Read is skipped;
        /// otherwise the checks run only when Read(id) reports no error. The checks run in order:
        /// contractor group (only when a contractor is set), then document type, then department.
        /// The first failure throws PermissionDeniedException.
        /// </summary>
        void VerifyAccessToData(int id, string dataName, object data = null)
        {
            BaseDocument document = _documentAllocator.Value.Create<BaseDocument>(new ExecuteOperationArgs(XPathExtensions.JoinWithRoot(new object[] { dataName }), null, data, null));

            if (document == null)
                return;

            if (data != null || !document.Read(id).IsError)
            {
                //uprawnienia do grupy kontrahenta
                if (document.ContractorId.Value.HasValue && !_contractorGroupPermissionRepository.Value.HasPermission(document.ContractorId.Value))
                    throw new PermissionDeniedException(BaseDocumentMessages.GetContractorGroupPermissionFailedMessage(_loginService.Value.CurrentUser.Login));

                //uprawnienia do rodzaju dokumentu
                if (!_documentTypePermissionRepository.Value.HasPermission(document.DocumentTypeShortcut.Value))
                    throw new PermissionDeniedException(BaseDocumentMessages.GetDocumentTypePermissionFailedMessage(_loginService.Value.CurrentUser.Login));

                //uprawnienia do oddziału
                int departmentId = document.DepartmentId.Value;
                // The record's department must be one of the current user's departments. That list
                // is fetched on every call, not cached.
                if (!_departmentRepository.Value.GetAllUserDepartments(_loginService.Value.CurrentUser.Id).Exists(x => x.Id == departmentId))
                    throw new PermissionDeniedException(BaseDocumentMessages.GetDepartmentPermissionFailedMessage(_loginService.Value.CurrentUser.Login));
            }
        }

        #endregion

        public bool ShowPreviewForm(int id, string dataName)
        {
            return Show(id, dataName, false);
        }

        public bool ShowEditForm(int id, string dataName)
        {
            return Show(id, dataName, true);
        }

        /// <summary>
        /// Creating a new entity is not offered through this service; callers get
        /// NotSupportedException.
        /// </summary>
        public bool ShowNewForm(string dataName)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Unknown data names are denied outright. The view permission is checked before the
        /// record-level checks, so a user without it never causes the record to be loaded.
        /// </summary>
        public void VerifyAccessToPreview(int id, string dataName, object data = null)
        {
            ObjectTypeParams objectTypeParams = GetObjectTypeParams(dataName);

            if(objectTypeParams == null)
                throw new PermissionDeniedException(BaseDocumentMessages.GetUnsupportedDataMessage(dataName));

            if (!VerifyAccess(objectTypeParams.ViewPermission))
                throw new PermissionDeniedException(BaseDocumentMessages.GetPreviewPermissionFailedMessage(_loginService.Value.CurrentUser.Login));
            else
                VerifyAccessToData(id, dataName, data);
        }

        /// <summary>
        /// Runs the full preview check first, so edit access implies view access and the
        /// record-level checks; only then is the edit permission tested.
        /// </summary>
        public void VerifyAccessToEdit(int id, string dataName, object data = null)
        {
            VerifyAccessToPreview(id, dataName);

            ObjectTypeParams objectTypeParams = GetObjectTypeParams(dataName);

            if (!VerifyAccess(objectTypeParams.EditPermission))
                throw new PermissionDeniedException(BaseDocumentMessages.GetEditPermissionFailedMessage(_loginService.Value.CurrentUser.Login));
        }

        /// <summary>
        /// Tests only the create permission. There is no record to load, so no record-level checks
        /// run.
        /// </summary>
        public void VerifyAccessToCreate(string dataName)
        {
            ObjectTypeParams objectTypeParams = GetObjectTypeParams(dataName);

            if (objectTypeParams == null)
                throw new PermissionDeniedException(BaseDocumentMessages.GetUnsupportedDataMessage(dataName));

            if (!VerifyAccess(objectTypeParams.CreatePermission))
                throw new PermissionDeniedException(BaseDocumentMessages.GetCreatePermissionFailedMessage(_loginService.Value.CurrentUser.Login));
        }
    }
}
