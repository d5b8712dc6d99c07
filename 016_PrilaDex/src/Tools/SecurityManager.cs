/*
 * Answers whether the current user may perform a given operation, and registers or removes a
 * licensed module's operations and element kinds in the permission store. Lookups go through a
 * per-session SecurityManagerSessionData object. It caches operations by shortcut and by GUID,
 * caches element kinds by operation GUID, and holds the current user's id and name. Login, logoff
 * and firm-logoff events clear those caches. Public checks resolve an operation, ask
 * FOPermissions.VerifyAccess about the current user, and report the outcome as an IResult or a
 * bool. The functionality checks add a licence test first.
 */
using System;
using System.Collections.Generic;
using Symfonia.Common.DAL;
using Symfonia.Common.Users;
using Symfonia.Common.Defs;
using Symfonia.Common.Application;
using Symfonia.Common.StructTree.Struct;
using Symfonia.Common.Essets;

namespace PrilaDex.Tools
{
    public static partial class SecurityManager
    {
        #region SecurityManagerSessionData

        /// <summary>
        /// Per-session state: the current user identity and three lookup caches. One instance lives
        /// in the session store under a fixed key, created lazily by SessionData.
        /// </summary>
        private class SecurityManagerSessionData
        {
            /// <summary>
            /// The constructor subscribes to login, logoff and firm-logoff events so the caches are
            /// emptied whenever the user or firm context changes.
            /// </summary>
            public SecurityManagerSessionData()
            {
                // Each handler is removed before it is added, so this instance never ends up with
                // two subscriptions of the same handler.
                FLoginService.UserLoggedOn -= new ResultEventHandler<System.EventArgs>(FLoginService_UserLoggedOn);
                FLoginService.UserLoggedOn += new ResultEventHandler<System.EventArgs>(FLoginService_UserLoggedOn);

                FLoginService.UserLoggedOff -= new ResultEventHandler<System.EventArgs>(FLoginService_UserLoggedOff);
                FLoginService.UserLoggedOff += new ResultEventHandler<System.EventArgs>(FLoginService_UserLoggedOff);

                FApplication.FirmLoggedOff -= new ResultEventHandler<System.EventArgs>(FApplication_FirmLoggedOff);
                FApplication.FirmLoggedOff += new ResultEventHandler<System.EventArgs>(FApplication_FirmLoggedOff);

                this.shortcutOperations = new Dictionary<string, IOperation>();
                this.guidOperations = new Dictionary<Guid, IOperation>();
                this.operationGuidElementKinds = new Dictionary<Guid, IElementKind>();
            }

            /// <summary>
            /// After a firm logoff, empties the shortcut and GUID operation caches. The user id and
            /// name are left as they are, and so is the element-kind cache.
            /// </summary>
            private CResult FApplication_FirmLoggedOff(object sender, System.EventArgs args)
            {
                CResult result = new CResult("SecurityManager.FApplication_FirmLoggedOff");
                this.shortcutOperations.Clear();
                this.guidOperations.Clear();
                return result;
            }

            /// <summary>
            /// Forgets the user identity and empties both operation caches. The next CurrentUserId
            /// or CurrentUserName read then reloads the identity from FLoginService. Any exception
            /// is recorded in the returned result instead of propagating.
            /// </summary>
            private CResult FLoginService_UserLoggedOff(object sender, System.EventArgs args)
            {
                CResult result = new CResult("SecurityManagerSessionData.FLoginService_UserLoggedOff");
                try
                {
                    this.currentUserId = null;
                    this.currentUserName = null;
                    this.shortcutOperations.Clear();
                    this.guidOperations.Clear();
                }
                catch (System.Exception ex)
                {
                    result.Add(ex);
                }
                return result;
            }

            /// <summary>
            /// Loads the user id and name only if no id is cached yet. An id already set is kept,
            /// and only the operation caches are emptied.
            /// </summary>
            private CResult FLoginService_UserLoggedOn(object sender, System.EventArgs args)
            {
                CResult result = new CResult("SecurityManagerSessionData.FLoginService_UserLoggedOn");
                try
                {
                    if (this.currentUserId == null)
                    {
                        // If reading the identity fails, the method returns before the caches are
                        // cleared, so stale entries can survive a failed login notification.
                        if (result.Check(FLoginService.GetCurrentUserNameAndId(out currentUserId, out currentUserName)).Error)
                            return result;
                    }
                    this.shortcutOperations.Clear();
                    this.guidOperations.Clear();
                }
                catch (System.Exception ex)
                {
                    result.Add(ex);
                }
                return result;
            }

            /// <summary>
            /// Resolves an operation by identifier, cache first. A miss queries FEKOperations and
            /// stores the result under the operation's own GUID. A missing operation becomes an
            /// exception, which the catch turns into an error on the result, with operation left
            /// null.
            /// </summary>
            public IResult GetOperationByIdentifier(IIdentifier id, out IOperation operation)
            {
                CResult result = new CResult("SecurityManagerSessionData.GetOperationByIdentifier");
                operation = null;
                try
                {
                    // The lock spans the backend query too, so concurrent misses in one session
                    // are serialized rather than racing to add the same key.
                    lock (this.guidOperations)
                    {
                        // An identifier with an empty GUID always bypasses the cache and goes to
                        // the backend, because Guid.Empty is never a meaningful cache key.
                        if (id.GuidId != Guid.Empty && this.guidOperations.ContainsKey(id.GuidId))
                        {
                            operation = this.guidOperations[id.GuidId];
                        }
                        else
                        {
                            if (result.Check(FEKOperations.GetOperation(id, out operation)).Error)
                                return result;
                            if (operation == null)
                                throw new System.Exception(String.Format("Nie znaleziono operacji o identyfikatorze '{0}'", id.ToString()));
                            // The key is operation.Id.GuidId, which can differ from id.GuidId, for
                            // example when id has an empty GUID. The ContainsKey test keeps Add
                            // from throwing on a key that is already present.
                            if (!this.guidOperations.ContainsKey(operation.Id.GuidId))
                            {
                                this.guidOperations.Add(operation.Id.GuidId, operation);
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    result.Add(ex);
                }
                return result;
            }

            /// <summary>
            /// Resolves an operation by shortcut, cache first. A miss queries FEKOperations, and an
            /// unknown shortcut ends as an error in the result.
            /// </summary>
            public IResult GetOperationByShortcut(string shortcut, out IOperation operation)
            {
                CResult result = new CResult("SecurityManagerSessionData.GetOperationByShortcut");
                operation = null;
                try
                {
                    lock (this.shortcutOperations)
                    {
                        if (this.shortcutOperations.ContainsKey(shortcut))
                        {
                            operation = this.shortcutOperations[shortcut];
                        }
                        else
                        {
                            if (result.Check(FEKOperations.GetOperation(shortcut, out operation)).Error)
                                return result;
                            if (operation == null)
                                throw new System.Exception(String.Format("Nie znaleziono operacji o skrócie '{0}'", shortcut));
                            // The entry is keyed by the returned operation's Shortcut, not by the
                            // shortcut argument. Here Add has no ContainsKey guard, unlike the
                            // GUID cache.
                            this.shortcutOperations.Add(operation.Shortcut, operation);
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    result.Add(ex);
                }
                return result;
            }

            /// <summary>
            /// Finds the element kind an operation belongs to. It caches by operation GUID, and on
            /// a miss it reloads the operation from the backend before reading its ElementKindId.
            /// </summary>
            public IResult GetElementKindByOperation(IOperation operation, out IElementKind elementKind)
            {
                CResult result = new CResult("SecurityManagerSessionData.GetElementKindByOperation");
                elementKind = null;
                try
                {
                    lock (this.operationGuidElementKinds)
                    {
                        if (operation.Id.GuidId != Guid.Empty && this.operationGuidElementKinds.ContainsKey(operation.Id.GuidId))
                        {
                            elementKind = this.operationGuidElementKinds[operation.Id.GuidId];
                        }
                        else
                        {
                            // The operation parameter is replaced by the stored copy, so
                            // ElementKindId comes from the permission store rather than from the
                            // caller's possibly unsaved object.
                            if (result.Check(FEKOperations.GetOperation(operation.Id, out operation)).Error)
                                return result;
                            if (result.Check(FElementKind.GetElementKind(operation.ElementKindId, out elementKind)).Error)
                                return result;
                            if (!this.operationGuidElementKinds.ContainsKey(operation.Id.GuidId))
                            {
                                this.operationGuidElementKinds.Add(operation.Id.GuidId, elementKind);
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    result.Add(ex);
                }
                return result;
            }

            /// <summary>
            /// Flag that Initialize and Deinitialize set during a state change, so a re-entrant
            /// call returns early.
            /// </summary>
            public bool Initializing
            {
                get { return this.initializing; }
                set { this.initializing = value; }
            }

            /// <summary>
            /// Lock object and state for the session's initialization. Initialize and Deinitialize
            /// lock on this instance and test it as a boolean.
            /// </summary>
            public BoolLock Initialized
            {
                get { return this.initialized; }
                set { this.initialized = value; }
            }

            /// <summary>
            /// Loads the user id on first read, but only while some user is logged in. With nobody
            /// logged in it returns whatever is cached, which is null after a logoff. One backend
            /// call fills both id and name.
            /// </summary>
            public IIdentifier CurrentUserId
            {
                get
                {
                    if (this.currentUserId == null && FLoginService.IsAnyUserLoggedIn())
                    { 
                        CResult.Verify(FLoginService.GetCurrentUserNameAndId(out this.currentUserId, out this.currentUserName));
                    }
                    return this.currentUserId; 
                }
            }
            
            /// <summary>
            /// Loaded the same lazy way as CurrentUserId, and filled by the same call.
            /// </summary>
            public string CurrentUserName 
            {
                get
                {
                    if (this.currentUserName == null && FLoginService.IsAnyUserLoggedIn())
                    {
                        CResult.Verify(FLoginService.GetCurrentUserNameAndId(out this.currentUserId, out this.currentUserName));
                    }
                    return this.currentUserName;
                }
            }

            /// <summary>
            /// Both user fields are null until the first lazy read or login handler fills them, and
            /// the logoff handler resets them to null.
            /// </summary>
            private bool initializing;
            private IIdentifier currentUserId;
            private string currentUserName;
            /// <summary>
            /// The three caches are created in the constructor and never replaced, so their
            /// instances stay stable enough to serve as lock targets.
            /// </summary>
            private Dictionary<string, IOperation> shortcutOperations;
            private Dictionary<Guid, IOperation> guidOperations;
            private Dictionary<Guid, IElementKind> operationGuidElementKinds;
            private BoolLock initialized = new BoolLock(false);
        }

        /// <summary>
        /// Gets this session's data, creating it and storing it under the key "SecurityManager" on
        /// first access. Every static member below therefore acts on the calling session only.
        /// </summary>
        private static SecurityManagerSessionData SessionData
        {
            get
            {
                string dataKey = typeof(SecurityManager).Name;
                SecurityManagerSessionData data = FCommonServer.CurrentSession.GetData<SecurityManagerSessionData>(dataKey);
                if (data == null)
                {
                    data = new SecurityManagerSessionData();
                    FCommonServer.CurrentSession[dataKey] = data;
                }
                return data;
            }
        }
        
        /// <summary>
        /// Static pass-throughs to the session's flags, so the locking code below reads as if the
        /// state were static while it is really per session.
        /// </summary>
        private static bool Initializing
        {
            get { return SecurityManager.SessionData.Initializing; }
            set { SecurityManager.SessionData.Initializing = value; }
        }

        private static BoolLock Initialized
        {
            get { return SecurityManager.SessionData.Initialized; }
            set { SecurityManager.SessionData.Initialized = value; }
        }

        #endregion

        #region Metody publiczne

        /// <summary>
        /// Marks the session's security state as initialized; this is the only work it does. The
        /// method is idempotent: an already initialized session, or a call arriving during a state
        /// change, returns a success result untouched.
        /// </summary>
        public static IResult Initialize()
        {
            CResult oResult = new CResult("SecurityManager.Initialize");
            try
            {
                // Locks the session's BoolLock so that concurrent Initialize and Deinitialize
                // calls in one session run one at a time.
                lock (Initialized)
                {
                    if (Initialized)
                        return oResult;

                    if (Initializing)
                        return oResult;

                    try
                    {
                        // Initializing is raised for the change and reset in finally, even if the
                        // change throws.
                        Initializing = true;
                        Initialized.State = true;
                    }
                    catch (System.Exception ex)
                    {
                        oResult.Add(ex);
                    }
                    finally
                    {
                        Initializing = false;
                    }
                }
            }
            catch (System.Exception ex)
            {
                oResult.Add(ex);
            }
            return oResult;
        }

        /// <summary>
        /// Reverses Initialize by clearing the initialized state. An uninitialized session, or a
        /// call during a state change, returns without doing anything.
        /// </summary>
        public static IResult Deinitialize()
        {
            CResult oResult = new CResult("SecurityManager.Initialize");
            try
            {
                lock (Initialized)
                {
                    if (!Initialized)
                        return oResult;

                    if (Initializing)
                        return oResult;

                    try
                    {
                        Initializing = true;
                        Initialized.State = false;
                    }
                    catch (System.Exception ex)
                    {
                        oResult.Add(ex);
                    }
                    finally
                    {
                        Initializing = false;
                    }
                }
            }
            catch (System.Exception ex)
            {
                oResult.Add(ex);
            }
            return oResult;
        }

        /// <summary>
        /// Initializes the session, resolves the operation by identifier through the cache, and
        /// then checks the current user's access. Any failure, including a denied right, is
        /// returned as an error in the result rather than thrown.
        /// </summary>
        public static IResult CheckCurrentUserOperationRight(IIdentifier operationId)
        {
            CResult oResult = new CResult("SecurityManager.CheckCurrentUserOperationRight");
            try
            {
                if (oResult.Check(Initialize()).Error)
                    return oResult;

                IOperation operation = null;
                if (oResult.Check(SessionData.GetOperationByIdentifier(operationId, out operation)).Error)
                    return oResult;

                // GetOperationByIdentifier already reports an unknown operation as an error, so
                // this throw is a further guard for a null coming back without an error.
                if (operation == null)
                    throw new System.Exception(String.Format("Brak zdefiniowanej operacji o identyfikatorze '{0}'", operationId));

                if (oResult.Check(_CheckCurrentUserOperationRight(operation)).Error)
                    return oResult;
            }
            catch (System.Exception ex)
            {
                oResult.Add(ex);
            }
            return oResult;
        }

        /// <summary>
        /// Same flow as the identifier overload, but resolves the operation by shortcut.
        /// </summary>
        public static IResult CheckCurrentUserOperationRight(string operationShortcut)
        {
            CResult oResult = new CResult("SecurityManager.CheckCurrentUserOperationRight");
            try
            {
                if (oResult.Check(Initialize()).Error)
                    return oResult;

                IOperation operation = null;
                if (oResult.Check(SessionData.GetOperationByShortcut(operationShortcut, out operation)).Error)
                    return oResult;

                if (operation == null)
                    throw new System.Exception(String.Format("Brak zdefiniowanej operacji o skrócie '{0}'", operationShortcut));

                if (oResult.Check(_CheckCurrentUserOperationRight(operation)).Error)
                    return oResult;
            }
            catch (System.Exception ex)
            {
                oResult.Add(ex);
            }
            return oResult;
        }

        /// <summary>
        /// Boolean form of the shortcut check. It returns false when no firm is logged in, without
        /// any lookup. It skips Initialize, and a lookup failure goes to CResult.Verify rather than
        /// into a returned result.
        /// </summary>
        public static bool GetCurrentUserOperationRight(string operationShortcut)
        {
            if (FApplication.State == ApplicationState.FirmLoggedIn)
            {
                IOperation operation = null;
                CResult.Verify(SessionData.GetOperationByShortcut(operationShortcut, out operation));
                if (operation == null)
                    throw new System.Exception(String.Format("Brak zdefiniowanej operacji o skrócie '{0}'", operationShortcut));
                return _GetCurrentUserOperationRight(operation);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Boolean form of the identifier check, with the same firm-state guard and the same error
        /// handling as the shortcut overload.
        /// </summary>
        public static bool GetCurrentUserOperationRight(IIdentifier operationId)
        {
            if (FApplication.State == ApplicationState.FirmLoggedIn)
            {
                IOperation operation = null;
                CResult.Verify(SessionData.GetOperationByIdentifier(operationId, out operation));
                if (operation == null)
                    throw new System.Exception(String.Format("Brak zdefiniowanej operacji o identyfikatorze '{0}'", operationId));
                return _GetCurrentUserOperationRight(operation);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Pobiera zakres uprawnień z ograniczeniem do wskazanej operacji;
        /// wszystkie inne uprawnienia mogą być tylko omijane, a nie sprawdzane.
        /// </summary>
        /// <param name="permissionToCheck">operacja, którą należy sprawdzać</param>
        /// <param name="permissionsToOmit">operacje, które należy omijać</param>
        /// <returns>zakres uprawnień</returns>
        public static PermissionScope CreatePermissionScope(string permissionToCheck, params string[] permissionsToOmit)
        {
            // Builds a CheckOnly scope for a single operation, given by shortcut. Omitted
            // shortcuts that resolve to an operation become requests nested inside it. For
            // example, ("A", "B", "C") yields one request for A that carries requests for B and C.
            List<PermissionRequest> permissionsToOmitsData = new List<PermissionRequest>();
            foreach (string shortcut in permissionsToOmit)
            {
                IOperation operationToOmit = null;
                CResult.Verify(SessionData.GetOperationByShortcut(shortcut, out operationToOmit));
                // Shortcuts that resolve to no operation are skipped silently instead of being
                // added as empty requests.
                if (operationToOmit != null)
                {
                    permissionsToOmitsData.Add(new PermissionRequest(operationToOmit.Id));
                }
            }

            // With a null permissionToCheck, or one that does not resolve, the resolved omissions
            // are dropped and a default PermissionScope is returned.
            if (permissionToCheck != null)
            {
                IOperation operationToCheck = null;
                CResult.Verify(SessionData.GetOperationByShortcut(permissionToCheck, out operationToCheck));
                if (operationToCheck != null)
                {
                    PermissionRequest[] permissionToCheckData = { new PermissionRequest(operationToCheck.Id, permissionsToOmitsData) };
                    return new PermissionScope(PermissionScopeOption.CheckOnly, permissionToCheckData);
                }
            }
            return new PermissionScope();
        }

        /// <summary>
        /// Pobiera zakres uprawnień z ograniczeniem do wskazanej operacji;
        /// wszystkie inne uprawnienia mogą być tylko omijane, a nie sprawdzane.
        /// </summary>
        /// <param name="permissionToCheck">operacja, którą należy sprawdzać</param>
        /// <param name="permissionsToOmit">operacje, które należy omijać</param>
        /// <returns>zakres uprawnień</returns>
        public static PermissionScope CreatePermissionScope(IIdentifier permissionToCheck, params string[] permissionsToOmit)
        {
            // Identifier variant of the method above. Omissions are still given as shortcuts; only
            // the checked operation is resolved by identifier.
            List<PermissionRequest> permissionsToOmitsData = new List<PermissionRequest>();
            foreach (string shortcut in permissionsToOmit)
            {
                IOperation operationToOmit = null;
                CResult.Verify(SessionData.GetOperationByShortcut(shortcut, out operationToOmit));
                if (operationToOmit != null)
                {
                    permissionsToOmitsData.Add(new PermissionRequest(operationToOmit.Id));
                }
            }

            IOperation operationToCheck = null;
            CResult.Verify(SessionData.GetOperationByIdentifier(permissionToCheck, out operationToCheck));
            if (operationToCheck != null)
            {
                PermissionRequest[] permissionToCheckData = { new PermissionRequest(operationToCheck.Id, permissionsToOmitsData) };
                return new PermissionScope(PermissionScopeOption.CheckOnly, permissionToCheckData);
            }
            else
                return new PermissionScope();
        }

        /// <summary>
        /// Returns the stored operation for a GUID while a firm is logged in, and null otherwise.
        /// It does no fallback.
        /// </summary>
        public static IOperation GetOperation(Guid identifier)
        {
            IOperation operation = null;
            if (FApplication.State == ApplicationState.FirmLoggedIn)
                CResult.Verify(SessionData.GetOperationByIdentifier(new CIdentifier(identifier), out operation));
            return operation;
        }

        /// <summary>
        /// Returns the stored operation for the shortcut when a firm is logged in. Otherwise, or
        /// when the lookup gives null, it builds an in-memory ModuleOperation from the arguments,
        /// and that object is not saved.
        /// </summary>
        public static IOperation GetOperation(string operationShortcut, string operationName, string operationDescription)
        {
            IOperation operation = null;
            if (FApplication.State == ApplicationState.FirmLoggedIn)
            {
                CResult.Verify(SessionData.GetOperationByShortcut(operationShortcut, out operation));
            }
            if (operation == null)
            {
                operation = new ModuleOperation(operationShortcut, operationName, operationDescription);
            }
            return operation;
        }

        /// <summary>
        /// Like the shortcut overload, but looks up by GUID and falls back to a ModuleOperation
        /// carrying that GUID as its Id.
        /// </summary>
        public static IOperation GetOperation(Guid operationIdentifier, string operationShortcut, string operationName, string operationDescription)
        {
            IOperation operation = null;
            if (FApplication.State == ApplicationState.FirmLoggedIn)
            {
                CResult.Verify(SessionData.GetOperationByIdentifier(new CIdentifier(operationIdentifier), out operation));
            }
            if (operation == null)
            {
                operation = new ModuleOperation(operationIdentifier, operationShortcut, operationName, operationDescription);
            }
            return operation;
        }

        /// <summary>
        /// Operation that grants the right to use a module. Its element kind is always the shared
        /// permissions-to-modules kind, and its name and description come from the secured item.
        /// </summary>
        internal class ModuleRightOperation : COperation
        {
            public ModuleRightOperation(string moduleRightOperationShortcut, ISecureableItem item)
            {
                this.Shortcut = moduleRightOperationShortcut;
                // The display name is the item name with a fixed list of product-name prefixes
                // removed; see _GetCorrectSecureableName.
                this.Name = _GetCorrectSecureableName(item);
                this.Description = "Umożliwia użytkownikowi używanie modułu '" + this.Name + "'";
                this.ElementKindId = new CIdentifier(FPermissions.PERMISSIONS_TO_MODULES_ELEMENTKIND_GUID);
            }

            /// <summary>
            /// Variant with a fixed identifier. The shortcut is the GUID's default string form, so
            /// identifier-based and shortcut-based lookups both find it.
            /// </summary>
            public ModuleRightOperation(Guid moduleRightOperationIdentifier, ISecureableItem item)
            {
                this.Id = new CIdentifier(moduleRightOperationIdentifier);
                this.Shortcut = moduleRightOperationIdentifier.ToString();
                this.Name = _GetCorrectSecureableName(item);
                this.Description = "Umożliwia użytkownikowi używanie modułu '" + this.Name + "'";
                this.ElementKindId = new CIdentifier(FPermissions.PERMISSIONS_TO_MODULES_ELEMENTKIND_GUID);
            }
        }

        /// <summary>
        /// Plain operation built from caller data when no stored operation exists.
        /// </summary>
        internal class ModuleOperation : COperation
        {
            public ModuleOperation(string operationShortcut, string operationName, string operationDescription)
                : base(operationShortcut, operationName, operationDescription) { }
            /// <summary>
            /// The base constructor used here takes no description, so Description is assigned
            /// afterwards.
            /// </summary>
            public ModuleOperation(Guid operationIdentifier, string operationShortcut, string operationName, string operationDescription)
                : base(operationIdentifier, operationShortcut, operationName) { Description = operationDescription; }
        }

        /// <summary>
        /// Returns the stored module-right operation for the shortcut when a firm is logged in.
        /// Otherwise it builds an unsaved ModuleRightOperation for the item.
        /// </summary>
        public static IOperation GetModuleRightOperation(string moduleRightOperationShortcut, PrilaDex.ISecureableItem item)
        {
            IOperation operation = null;
            if (FApplication.State == ApplicationState.FirmLoggedIn)
            {
                CResult.Verify(SessionData.GetOperationByShortcut(moduleRightOperationShortcut, out operation));
            }
            if (operation == null)
            {
                operation = new ModuleRightOperation(moduleRightOperationShortcut, item);
            }
            return operation;
        }

        /// <summary>
        /// GUID variant of GetModuleRightOperation, falling back to a ModuleRightOperation whose Id
        /// and Shortcut both come from the GUID.
        /// </summary>
        public static IOperation GetModuleRightOperation(Guid moduleRightOperationIdentifier, PrilaDex.ISecureableItem item)
        {
            IOperation operation = null;
            if (FApplication.State == ApplicationState.FirmLoggedIn)
            {
                CResult.Verify(SessionData.GetOperationByIdentifier(new CIdentifier(moduleRightOperationIdentifier), out operation));
            }
            if (operation == null)
            {
                operation = new ModuleRightOperation(moduleRightOperationIdentifier, item);
            }
            return operation;
        }

        /// <summary>
        /// Decides access to a functionality as a bool. A module that needs a licence must report
        /// licensed without error. Then the functionality's operation identifier decides: null
        /// gives false, an Undefined kind gives true, and otherwise the current user's right
        /// decides.
        /// </summary>
        public static bool HasFunctionalityPermission(ApplicationFuncionality functionality)
        {
            ILicenceableModule module = ApplicationLineResourcesManager.GetLicenceableModuleByFunctionality(functionality);
            if (module != null && module.RequireLicenceToRun)
            {
                bool isLicenced = false;
                if (LicencingManager.IsLicenced(out isLicenced, module).Error || !isLicenced)
                    return false;
            }
            var appFunctionalityOperation = ApplicationLineResourcesManager.GetOperationRightIdentifierByFunctionality(functionality);
            if (appFunctionalityOperation != null)
            {
                // An Undefined identifier means the functionality has no operation guarding it, so
                // a licensed functionality is allowed.
                if (appFunctionalityOperation.Kind == IdentifierKind.Undefined)
                {
                    return true; // nie zdefiniowany operator 
                }
                else
                {
                    return GetCurrentUserOperationRight(appFunctionalityOperation);
                }
            }
            // A functionality with no operation identifier mapped is denied.
            return false;
        }

        /// <summary>
        /// Batch version of HasFunctionalityPermission. The output holds one entry per key of the
        /// module map returned for the functionalities, so a functionality missing from that map
        /// gets no entry at all.
        /// </summary>
        public static void CheckFunctionalitiesPermissions(IEnumerable<ApplicationFuncionality> functionalities, out Dictionary<ApplicationFuncionality, bool> verifiedAppFunctionalities)
        {
            IDictionary<ApplicationFuncionality, ILicenceableModule> modulesLicenceCheck = ApplicationLineResourcesManager.GetLicenceableModuleByFunctionalities(functionalities);
            verifiedAppFunctionalities = new Dictionary<ApplicationFuncionality, bool>();
            foreach (var modulesLicenceCheckItem in modulesLicenceCheck)
            {
                if (modulesLicenceCheckItem.Value != null && modulesLicenceCheckItem.Value.RequireLicenceToRun)
                {
                    bool isLicenced = false;
                    // A licence check that errors counts as unlicensed. The functionality is
                    // recorded as false, and the operation check is skipped.
                    if (LicencingManager.IsLicenced(out isLicenced, modulesLicenceCheckItem.Value).Error || !isLicenced)
                    {
                        verifiedAppFunctionalities.Add(modulesLicenceCheckItem.Key, false);
                        continue;
                    }
                }
                var appFunctionalityOperation = ApplicationLineResourcesManager.GetOperationRightIdentifierByFunctionality(modulesLicenceCheckItem.Key);
                // Same three-way rule as HasFunctionalityPermission: a null identifier gives
                // false, Undefined gives true, and anything else defers to
                // GetCurrentUserOperationRight.
                verifiedAppFunctionalities.Add(modulesLicenceCheckItem.Key, appFunctionalityOperation != null ? appFunctionalityOperation.Kind.Equals(IdentifierKind.Undefined) || GetCurrentUserOperationRight(appFunctionalityOperation) : false);
            }
        }

        /// <summary>
        /// IResult version of the functionality check. Licence errors and denied rights come back
        /// as errors in the result. A null operation identifier or a failed licence adds
        /// "functionality unavailable".
        /// </summary>
        public static IResult CheckFunctionalityPermission(ApplicationFuncionality functionality)
        {
            CResult result = new CResult("SecurityManager.CheckFunctionalityPermission");
            try
            {
                // isAllow starts true, so modules that need no licence pass. It is only
                // overwritten by IsLicenced.
                bool isAllow = true;
                IIdentifier appFunctionalityOperation = null;
                ILicenceableModule module = ApplicationLineResourcesManager.GetLicenceableModuleByFunctionality(functionality);
                if (module != null && module.RequireLicenceToRun)
                {
                    if (result.Check(LicencingManager.IsLicenced(out isAllow, module)).Error)
                        return result;
                }
                if (isAllow)
                {
                    appFunctionalityOperation = ApplicationLineResourcesManager.GetOperationRightIdentifierByFunctionality(functionality);
                    // A non-null identifier of Undefined kind adds no check, so the result stays
                    // free of errors.
                    if (appFunctionalityOperation != null && appFunctionalityOperation.Kind != IdentifierKind.Undefined)
                    {
                        result.Check(CheckCurrentUserOperationRight(appFunctionalityOperation));
                    }
                }
                // When isAllow is false the identifier was never looked up and stays null, so both
                // conditions lead to the same single error.
                if (appFunctionalityOperation == null || !isAllow)
                {
                    result.Add(new System.Exception("Funkcjonalność nie jest dostępna"));
                }
            }
            catch (System.Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }

        #endregion

        #region Metody wewnętrzne - używane przez licencjonowane element kodu

        /// <summary>
        /// Registers a licensed module in the permission store. It installs or updates the module's
        /// element kind, then defines the module-right operation under the shared modules kind,
        /// then each module operation under the module's own kind. It stops at the first error.
        /// </summary>
        internal static IResult DefineOperations(string licencingScopeName, ILicenceableModule module)
        {
            CResult result = new CResult("SecurityManager.DefineOperations: " + module.LicensingInfo.Name);
            try
            {
                // SecurityInfo, when present, takes over from LicensingInfo for the element kind's
                // shortcut and name. The owner string always uses LicensingInfo.ID.
                ISecureableItem secureableItem = module.LicensingInfo;
                if (module.SecurityInfo != null)
                    secureableItem = module.SecurityInfo;

                IElementKind elementKind;
                // The element kind is keyed by module.Identifier. For scope "S" and item ID "M",
                // the shortcut is "S_SECGRP_M" and the owner is "S.M".
                if (result.Check(_InstallElementKind(
                    out elementKind,
                    module.Identifier,
                    _GetElementKindShortcut(licencingScopeName, secureableItem),
                    _GetElementKindName(secureableItem),
                    licencingScopeName + "." + module.LicensingInfo.ID)
                    ).Error)
                    return result;

                IElementKind permissionsToModuleseElementKind;
                if (result.Add(_GetElementKind(out permissionsToModuleseElementKind, FPermissions.PERMISSIONS_TO_MODULES_ELEMENTKIND_GUID)).Error)
                    return result;

                // The module-right operation is defined before the regular operations, and under
                // the shared modules kind rather than the module's own kind.
                if (module.ModuleRightOperation != null)
                    if (result.Check(_DefineOperation(permissionsToModuleseElementKind.Id, module.ModuleRightOperation)).Error)
                        return result;

                // Null entries in module.Operations are skipped.
                foreach (var item in module.Operations)
                    if (item != null)
                        if (result.Check(_DefineOperation(elementKind.Id, item)).Error)
                            return result;
            }
            catch (System.Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }

        /// <summary>
        /// Removes what DefineOperations registered: the module's operations from its element kind,
        /// and its module-right operation from the shared modules kind. Each backend call goes
        /// through AddAndVerify. The element kind itself is not deleted.
        /// </summary>
        internal static IResult UndefineOperations(string licencingScopeName, ILicenceableModule module)
        {
            CResult result = new CResult("SecurityManager.UndefineOperations: " + module.LicensingInfo.Name);
            try
            {
                IElementKind elementKind;
                result.AddAndVerify(FElementKind.GetElementKindByGuid(module.Identifier, out elementKind));
                // Operations are only deleted when the module's element kind exists and has a
                // non-empty id.
                if (elementKind != null && !CIdentifier.IsNullOrEmpty(elementKind.Id))
                {
                    // Operations are matched by shortcut and deleted by the ids stored for them.
                    List<string> operationShortcuts = new List<string>();
                    foreach (var item in module.Operations)
                        if (item != null)
                            operationShortcuts.Add(item.Shortcut);
                    DREnumerable<COperation> elementKindOperations;
                    result.AddAndVerify(FEKOperations.GetOperationsByShortcuts(operationShortcuts, out elementKindOperations));
                    var operationIds = elementKindOperations.ToIds();
                    result.AddAndVerify(FEKOperations.DeleteOperation(operationIds, elementKind.Id));
                }
                // The module-right operation is removed only if it is still stored under its
                // shortcut.
                if (module.ModuleRightOperation != null)
                {
                    IElementKind permissionsToModuleseElementKind;
                    result.AddAndVerify(FElementKind.GetElementKindByGuid(FPermissions.PERMISSIONS_TO_MODULES_ELEMENTKIND_GUID, out permissionsToModuleseElementKind));
                    IOperation operation;
                    result.AddAndVerify(FEKOperations.GetOperation(module.ModuleRightOperation.Shortcut, out operation));
                    if (operation != null)
                        result.AddAndVerify(FEKOperations.DeleteOperation(new List<IIdentifier>() { operation.Id }, permissionsToModuleseElementKind.Id));
                }
            }
            catch (System.Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }

        #endregion

        #region Metody prywatne

        /// <summary>
        /// Finds or creates an element kind, first by GUID and then by shortcut. A new kind is
        /// saved, and if not yet secured it is secured over the all-data set with an empty
        /// operation list. An existing kind gets its shortcut, name and owner overwritten and saved
        /// again.
        /// </summary>
        private static IResult _InstallElementKind(out IElementKind returnData, Guid identifier, string shortcut, string name, string owner)
        {
            CResult result = new CResult("InstallElementKind");
            returnData = null;
            bool isNewElementKind = false;
            try
            {
                if (result.Check(FElementKind.GetElementKindByGuid(identifier, out returnData)).Error)
                    return result;
                if (returnData == null)
                {
                    if (result.Check(FElementKind.GetElementKindByShortcut(shortcut, out returnData)).Error)
                        return result;
                    // Only a miss by both GUID and shortcut creates a kind, and the new kind takes
                    // the caller's GUID as its id.
                    if (returnData == null)
                    {
                        IElementKind newElementKind = new CElementKind(new CIdentifier(identifier));
                        newElementKind.Shortcut = shortcut;
                        newElementKind.Name = name;
                        newElementKind.Owner = owner;
                        if (result.Check(FElementKind.SaveElementKind(newElementKind)).Error)
                            return result;
                        // Securing happens only after the save succeeds, and is skipped when the
                        // permission store already reports the kind as secured.
                        bool isElementKindAlreadySecured = true;
                        if (result.Check(FPermissions.IsElementKindAlreadySecured(newElementKind.Id, out isElementKindAlreadySecured)).Error)
                            return result;
                        if (!isElementKindAlreadySecured)
                        {
                            Symfonia.Common.Essets.IESetDefinition esetDef = null;
                            if (result.Check(Symfonia.Common.Essets.FEssets.GetESetDefinition(new CIdentifier(Symfonia.Common.Essets.FEssets.AllDataSetDefGuid), out esetDef)).Error)
                                return result;
                            // A missing all-data set definition is reported as an error, and the
                            // method returns before isNewElementKind is set.
                            if (esetDef == null)
                                return result.Add(new EssetsEssetNotFoundException(Symfonia.Common.Essets.FEssets.AllDataSetDefGuid.ToString()));
                            if (result.Check(FPermissions.SecureElementKind(newElementKind.Id, esetDef.ESetName, "", new List<IOperation>())).Error)
                                return result;
                        }

                        isNewElementKind = true;
                        returnData = newElementKind;
                    }
                }
                // A kind found by shortcut keeps its stored id, which may differ from identifier,
                // while its other fields are refreshed from the arguments.
                if (returnData != null && !isNewElementKind)
                {
                    returnData.Shortcut = shortcut;
                    returnData.Name = name;
                    returnData.Owner = owner;
                    if (result.Check(FElementKind.SaveElementKind(returnData)).Error)
                        return result;
                }
            }
            catch (System.Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }

        private static string _GetElementKindShortcut(string licenncingScopeName, ISecureableItem item)
        {
            return licenncingScopeName + "_SECGRP_" + item.ID;
        }

        /// <summary>
        /// Display name for a module's element kind: a fixed prefix followed by the cleaned item
        /// name.
        /// </summary>
        private static string _GetElementKindName(ISecureableItem item)
        {
            return "Uprawnienia - " + _GetCorrectSecureableName(item);

        }

        /// <summary>
        /// The Replace calls run in order and remove each occurrence anywhere in the name, not just
        /// at the start. The longer prefixes are removed before the bare one.
        /// </summary>
        private static string _GetCorrectSecureableName(ISecureableItem item)
        {
            return item.Name.Replace("Forte ", "").Replace("Sage Symfonia ", "").Replace("Symfonia ERP ", "").Replace("Symfonia ", "");
        }

        /// <summary>
        /// Reads an element kind by GUID. A missing kind yields null with no error.
        /// </summary>
        private static IResult _GetElementKind(out IElementKind returnData, Guid identifier)
        {
            CResult result = new CResult("GetElementKind");
            returnData = null;
            try
            {
                if (result.Check(FElementKind.GetElementKindByGuid(identifier, out returnData)).Error)
                    return result;
            }
            catch (System.Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }

        /// <summary>
        /// Makes the stored operation with this shortcut belong to elementKindID and carry the
        /// given name and description. It adds the operation if none exists, moves an operation
        /// stored under another kind, and otherwise just refreshes its text.
        /// </summary>
        private static IResult _DefineOperation(IIdentifier elementKindID, IOperation operation)
        {
            CResult result = new CResult("DefineOperation");
            try
            {
                bool isOperationDefined = false;
                // The defined test is scoped to this element kind, so an operation with the same
                // shortcut under another kind counts as not defined here.
                if (result.Check(FEKOperations.IsOperationDefined(operation.Shortcut, elementKindID, out isOperationDefined)).Error)
                    return result;
                if (!isOperationDefined)
                {
                    IOperation localisedOperation = null;
                    if (result.Check(FEKOperations.GetOperation(operation.Shortcut, out localisedOperation)).Error)
                        return result;
                    // No operation with this shortcut exists anywhere, so the caller's object is
                    // added as given.
                    if (localisedOperation == null)
                    {
                        List<IOperation> operations = new List<IOperation>();
                        operations.Add(operation);
                        if (result.Check(FEKOperations.AddOperation(operations, elementKindID)).Error)
                            return result;
                    }
                    else
                    {
                        // The target kind must exist by GUID before an existing operation is moved
                        // to it; otherwise ElementKindNotFoundException is reported.
                        IElementKind localisedElementKind = null;
                        if (result.Check(FElementKind.GetElementKindByGuid(elementKindID.GuidId, out localisedElementKind)).Error)
                            return result;
                        if (localisedElementKind == null)
                        {
                            result.Add(new ElementKindNotFoundException(elementKindID));
                            return result;
                        }

                        localisedOperation.Name = operation.Name;
                        localisedOperation.Description = operation.Description;
                        localisedOperation.ElementKindId = localisedElementKind.Id;
                        if (result.Check(FEKOperations.SaveOperation(localisedOperation)).Error)
                            return result;
                    }
                }
                else
                {
                    // The operation already belongs to this kind, so only its name and description
                    // are refreshed.
                    IOperation localisedOperation = null;
                    if (result.Check(FEKOperations.GetOperation(operation.Shortcut, out localisedOperation)).Error)
                        return result;
                    localisedOperation.Name = operation.Name;
                    localisedOperation.Description = operation.Description;
                    if (result.Check(FEKOperations.SaveOperation(localisedOperation)).Error)
                        return result;
                }
            }
            catch (System.Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }

        /// <summary>
        /// Asks the permission store whether the current user may run the operation. A denial
        /// becomes an error: a module-rights denial names the module and the user, and any other
        /// denial names the operation.
        /// </summary>
        private static IResult _CheckCurrentUserOperationRight(IOperation operation)
        {
            CResult result = new CResult("CheckCurrentUserOperationRight");
            try
            {
                bool isAuthorized;
                // SessionData.CurrentUserId is null when no user is logged in, and that value is
                // passed to VerifyAccess unchanged.
                if (result.Check(FOPermissions.VerifyAccess(
                    SessionData.CurrentUserId,
                    out isAuthorized,
                    operation.Id)).Error)
                    return result;
                if (!isAuthorized)
                {
                    IElementKind elementKind = null;
                    if (result.Check(SessionData.GetElementKindByOperation(operation, out elementKind)).Error)
                        return result;
                    if (elementKind.Id.GuidId.Equals(FPermissions.PERMISSIONS_TO_MODULES_ELEMENTKIND_GUID))
                        return result.Add(new System.Exception("Brak praw do modułu '" + operation.Name + "' dla użytkownika '" + SessionData.CurrentUserName + "'"));
                    return result.Add(new System.Exception("Brak uprawnienia do operacji: " + operation.Name));
                }
            }
            catch (System.Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }

        /// <summary>
        /// Boolean form of the access check. VerifyAccess's result goes to CResult.Verify, and
        /// isAuthorized is returned as reported.
        /// </summary>
        private static bool _GetCurrentUserOperationRight(IOperation operation)
        {
            bool isAuthorized;
            CResult.Verify(FOPermissions.VerifyAccess(SessionData.CurrentUserId, out isAuthorized, operation.Id));
            return isAuthorized;
        }

        /// <summary>
        /// Initializes the session and returns the operation for a shortcut from the session cache,
        /// filling the cache from the backend on a miss.
        /// </summary>
        internal static IResult GetCachedOperation(string operationShortcut, out IOperation operation)
        {
            CResult result = new CResult("SecurityManager.GetCachedOperation");
            operation = null;
            try
            {
                if (result.Check(Initialize()).Error)
                    return result;

                if (result.Check(SessionData.GetOperationByShortcut(operationShortcut, out operation)).Error)
                    return result;
            }
            catch (System.Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }

        #endregion
    }
}
