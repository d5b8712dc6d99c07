/*
 * Lists personalized users as a listed element type with per-user actions, and posts electronic
 * declaration XML to a web API. LorvomexAdministrationUserElementType builds its actions and four
 * text features in its constructor, loads users through the ListedUserService or
 * PersonalizedUserService facades, and wraps each user in a LorvomexAdministrationUserElement.
 * GetFeatureValue on the element maps a feature's static GUID back to a user property. The action
 * classes pass the selected element or elements to facade calls and collect the outcome in a
 * CResult. SendElectronicDeclarations reads the base URL from app settings and the tenant and
 * company ids from the company record in its constructor, then sends them with each request
 * alongside an access token the caller supplies.
 */
namespace PrilaDex.DocumentsSystem.Services.ListedTypes.LorvomexAdministrationUser {
    
    /// <summary>
    /// Action for one user element: its _Perform override receives a single
    /// LorvomexAdministrationUserElement, unlike the unblock action, whose override receives the
    /// whole selection as a list.
    /// </summary>
    public class LorvomexAdministrationUserAddSignatureAction : BaseSingleNotAllowEmptyAction<LorvomexAdministrationUserElement>, IListedDetailedElementAction {
        
        public string Name {
            get {
                // Name comes from a text resource, while ButtonName below is a fixed literal, so
                // the two can differ.
                return EdsTextResource.UserAddSignature;
            }
        }
        
        public string ButtonName {
            get {
                return "Dodaj e-Podpis";
            }
        }
        
        public System.Drawing.Image ButtonImage {
            get {
                // No image is supplied, and ContextMenuImage returns ButtonImage, so setting an
                // image here changes both places.
                return null;
            }
        }
        
        public System.Drawing.Image ContextMenuImage {
            get {
                return this.ButtonImage;
            }
        }
        
        public bool Enabled {
            get {
                // The action is available only when the current user holds the signs-management
                // permission; only the Success flag of the check result is read.
                return PrilaDex.Tools.SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_SignsManagement).Success;
            }
        }
        
        protected override Symfonia.Common.Defs.IResult _Perform(LorvomexAdministrationUserElement element) {
            // The string passed to CResult labels the result with the operation name.
            Symfonia.Common.Defs.CResult result = new Symfonia.Common.Defs.CResult("LorvomexAdministrationUserAddSignatureAction.Perform");
            try {
                // The element's Identifier, which is the wrapped user's GuidId, is wrapped in a
                // CIdentifier for the facade; the facade outcome is added to result and the method
                // returns early when what Add returns reports an error.
                if (result.Add(PrilaDex.DocumentsSystem.Services.Facades.ListedUserService.AddSignature(new Symfonia.Common.Defs.CIdentifier(element.Identifier))).Error) {
                    return result;
                }
            }
            catch (System.Exception e) {
                // Exceptions from the facade are recorded in the result instead of propagating, so
                // callers learn of a failure only through the returned IResult.
                return result.Add(e);
            }
            return result;
        }

        /// <summary>
        /// Explicit interface implementation that forwards the untyped selection to the base class
        /// Perform, which is what links IListedDetailedElementAction.Perform to the _Perform
        /// override above.
        /// </summary>
        Symfonia.Common.Defs.IResult PrilaDex.IListedDetailedElementAction.Perform(System.Collections.Generic.IList<PrilaDex.IListedDetailedElement> elementList) => base.Perform(elementList);
    }
    
    /// <summary>
    /// Action that works on the whole selection at once, and is enabled only for a user with the
    /// admin role.
    /// </summary>
    internal class LorvomexAdministrationUserUnblockAction : BaseNotAllowEmptyAction<LorvomexAdministrationUserElement>, IListedDetailedElementAction {
        
        public string Name {
            get {
                return "Odblokuj";
            }
        }
        
        public string ButtonName {
            get {
                return "Odblokuj";
            }
        }
        
        public System.Drawing.Image ButtonImage {
            get {
                return null;
            }
        }
        
        public System.Drawing.Image ContextMenuImage {
            get {
                return this.ButtonImage;
            }
        }
        
        public bool Enabled {
            get {
                return Symfonia.Common.Users.FRoles.HasAdminRole().Success;
            }
        }
        
        /// <summary>
        /// The entire list goes to UnblockUserWizard in one call; there is no try/catch here, so an
        /// exception from the wizard propagates to the caller instead of being added to the result.
        /// </summary>
        protected override Symfonia.Common.Defs.IResult _Perform(System.Collections.Generic.List<LorvomexAdministrationUserElement> element) {
            Symfonia.Common.Defs.CResult result = new Symfonia.Common.Defs.CResult("LorvomexAdministrationUserUnblockAction.Perform");
            return result.Add(PrilaDex.DocumentsSystem.Services.Facades.PersonalizedUsersWizardService.UnblockUserWizard(element));
        }

        Symfonia.Common.Defs.IResult PrilaDex.IListedDetailedElementAction.Perform(System.Collections.Generic.IList<PrilaDex.IListedDetailedElement> elementList) => base.Perform(elementList);
    }
    
    /// <summary>
    /// List row wrapping one IPersonalizedUser; its identity, feature values, text and font are all
    /// read live from that user.
    /// </summary>
    public class LorvomexAdministrationUserElement : PrilaDex.CListedDetailedElement, IListedDetailedElement {
        
        /// <summary>
        /// Static, so every element shares a single element-type instance, created on the first
        /// read of Type.
        /// </summary>
        private static LorvomexAdministrationUserElementType type;
        
        private PrilaDex.IPersonalizedUser user;
        
        /// <summary>
        /// Elements are created in this file by GetElements and GetElementsByGuids of the element
        /// type, one per loaded user.
        /// </summary>
        internal LorvomexAdministrationUserElement(PrilaDex.IPersonalizedUser user) {
            this.user = user;
        }
        
        public PrilaDex.IPersonalizedUser User {
            get {
                return this.user;
            }
        }
        
        public override System.Guid Identifier {
            get {
                // The user's GuidId doubles as the element identifier, which is also what the
                // signature action sends to the facade.
                return this.user.Id.GuidId;
            }
        }

        public override PrilaDex.IListedDetailedElementType Type {
            get {
                // Lazy creation on first access; later reads from any element return the same
                // object.
                if ((type == null)) {
                    type = new LorvomexAdministrationUserElementType();
                }
                return type;
            }
        }

        /// <summary>
        /// Compares the requested id against the static identifier of each of the four feature
        /// classes in turn; any other id, for example the element type's own identifier, yields
        /// null.
        /// </summary>
        public string GetFeatureValue(System.Guid featureId) {
            if ((LorvomexAdministrationUserLoginFeature.GetIdentifier() == featureId)) {
                return this.user.Login;
            }
            else if ((LorvomexAdministrationUserFirstNameFeature.GetIdentifier() == featureId)) {
                // First name and surname come from the user's Person, while login and PESEL are
                // read from the user directly.
                return this.user.Person.Firstname;
            }
            else if ((LorvomexAdministrationUserSurnameFeature.GetIdentifier() == featureId)) {
                return this.user.Person.Surname;
            }
            else if ((LorvomexAdministrationUserPESELFeature.GetIdentifier() == featureId)) {
                return this.user.Pesel;
            }
            else {
                return null;
            }
        }
        
        /// <summary>
        /// Users without a login fall back to base.ToString(); for example, a user whose Login is
        /// "" is shown by that fallback text, while a Login of "jkowal" is shown as "jkowal".
        /// </summary>
        public override string GetPresentationString() {
            if (System.String.IsNullOrEmpty(this.user.Login)) {
                return base.ToString();
            }
            else {
                return this.user.Login;
            }
        }
        
        public System.Drawing.Font CustomFont {
            get {
                // Inactive users get an italic 8-point Microsoft Sans Serif font; active users get
                // null, meaning no custom font. A new Font is created on each read for an inactive
                // user.
                return this.user.Active ? null : new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Italic);
            }
        }
    }
    
    /// <summary>
    /// Text column for the user's login; the element's GetFeatureValue recognises it through the
    /// static identifier below.
    /// </summary>
    public class LorvomexAdministrationUserLoginFeature : PrilaDex.SimpleTextFeature, IListedDetailedElementFeature {
        
        /// <summary>
        /// Fixed GUID returned both by the instance Identifier and the static GetIdentifier;
        /// changing it alters the id GetFeatureValue expects for the login column.
        /// </summary>
        private static readonly System.Guid identifier = new System.Guid("{7db7bcab-3110-4999-b1c6-bc0ccc3267c3}");
        
        public System.Guid Identifier {
            get {
                return identifier;
            }
        }
        
        public string FeatureName {
            get {
                // FeatureName and Text both return the same resource string.
                return PrilaDex.DocumentsSystem.Services.Resources.SymfoniaAdminUserResource.UserLogin;
            }
        }
        
        public string Text {
            get {
                return PrilaDex.DocumentsSystem.Services.Resources.SymfoniaAdminUserResource.UserLogin;
            }
        }
        
        public string XmlElementName {
            get {
                // Tag name used for this feature in XML.
                return "Login";
            }
        }
        
        public override int ColumnWidth {
            get {
                // Column width of 55, the same as the first-name column.
                return 55;
            }
        }
        
        /// <summary>
        /// Static accessor so GetFeatureValue can compare ids without creating a feature instance.
        /// </summary>
        public static System.Guid GetIdentifier() {
            return identifier;
        }

        /// <summary>
        /// Explicit interface implementation that delegates to the base SimpleTextFeature
        /// implementation.
        /// </summary>
        PrilaDex.IListedDetailedElementType PrilaDex.IListedDetailedElementFeature.GetElementType() => base.GetElementType();
    }
    
    /// <summary>
    /// Text column for the first name, which GetFeatureValue reads from the user's Person.
    /// </summary>
    public class LorvomexAdministrationUserFirstNameFeature : PrilaDex.SimpleTextFeature, IListedDetailedElementFeature {
        
        /// <summary>
        /// Must stay equal to the id GetFeatureValue compares against for the first name; both read
        /// this field.
        /// </summary>
        private static readonly System.Guid identifier = new System.Guid("{825b1926-b848-49ff-b52d-b10b170b337b}");
        
        public System.Guid Identifier {
            get {
                return identifier;
            }
        }
        
        public string FeatureName {
            get {
                return PrilaDex.DocumentsSystem.Services.Resources.SymfoniaAdminUserResource.UserFirstname;
            }
        }
        
        public string Text {
            get {
                return PrilaDex.DocumentsSystem.Services.Resources.SymfoniaAdminUserResource.UserFirstname;
            }
        }
        
        public string XmlElementName {
            get {
                return "FirstName";
            }
        }
        
        /// <summary>
        /// Column width of 55.
        /// </summary>
        public override int ColumnWidth {
            get {
                return 55;
            }
        }
        
        public static System.Guid GetIdentifier() {
            return identifier;
        }

        PrilaDex.IListedDetailedElementType PrilaDex.IListedDetailedElementFeature.GetElementType() => base.GetElementType();
    }
    
    /// <summary>
    /// Text column for the surname, also taken from the user's Person.
    /// </summary>
    public class LorvomexAdministrationUserSurnameFeature : PrilaDex.SimpleTextFeature, IListedDetailedElementFeature {
        
        /// <summary>
        /// Identifier GetFeatureValue matches to return Person.Surname.
        /// </summary>
        private static readonly System.Guid identifier = new System.Guid("{abe25532-9d44-4912-82db-87784c637156}");
        
        public System.Guid Identifier {
            get {
                return identifier;
            }
        }
        
        public string FeatureName {
            get {
                return PrilaDex.DocumentsSystem.Services.Resources.SymfoniaAdminUserResource.UserSurname;
            }
        }
        
        public string Text {
            get {
                return PrilaDex.DocumentsSystem.Services.Resources.SymfoniaAdminUserResource.UserSurname;
            }
        }
        
        public string XmlElementName {
            get {
                return "Surname";
            }
        }
        
        /// <summary>
        /// Slightly wider column than login and first name: 65.
        /// </summary>
        public override int ColumnWidth {
            get {
                return 65;
            }
        }
        
        public static System.Guid GetIdentifier() {
            return identifier;
        }

        PrilaDex.IListedDetailedElementType PrilaDex.IListedDetailedElementFeature.GetElementType() => base.GetElementType();
    }
    
    /// <summary>
    /// PESEL column; unlike the other three features, its names are literals rather than resources.
    /// </summary>
    public class LorvomexAdministrationUserPESELFeature : PrilaDex.SimpleTextFeature, IListedDetailedElementFeature {
        
        /// <summary>
        /// Identifier GetFeatureValue matches to return the user's Pesel.
        /// </summary>
        private static readonly System.Guid identifier = new System.Guid("{92baf607-e1c8-43c1-b452-bb4fb19b27cc}");
        
        public System.Guid Identifier {
            get {
                return identifier;
            }
        }
        
        public string FeatureName {
            get {
                return "PESEL";
            }
        }
        
        public string Text {
            get {
                return "PESEL";
            }
        }
        
        public string XmlElementName {
            get {
                return "PESEL";
            }
        }
        
        /// <summary>
        /// Widest of the four columns: 85.
        /// </summary>
        public override int ColumnWidth {
            get {
                return 85;
            }
        }
        
        public static System.Guid GetIdentifier() {
            return identifier;
        }

        PrilaDex.IListedDetailedElementType PrilaDex.IListedDetailedElementFeature.GetElementType() => base.GetElementType();
    }
    
    /// <summary>
    /// Describes the users list: which actions it has, which columns it shows, who may open it, and
    /// how its rows are loaded.
    /// </summary>
    public class LorvomexAdministrationUserElementType : IListedDetailedElementType {
        
        /// <summary>
        /// Fixed identifier of this element type, returned by the Identifier property.
        /// </summary>
        private static readonly System.Guid identifier = new System.Guid("{9f4e9ee5-50f8-4fe5-9355-e5953506a079}");
        
        private System.Collections.Generic.List<IListedDetailedElementTypeAction> listActions;
        
        private System.Collections.Generic.List<IListedDetailedElementAction> elementActions;
        
        private System.Collections.Generic.List<IListedDetailedElementFeature> features;
        
        private static readonly string xmlElementName = "Users";
        
        /// <summary>
        /// Each instance builds its own action and feature lists; the elements share one instance
        /// through their static field, so the constructor runs once for them. Items are added in
        /// the order the lists then hold them.
        /// </summary>
        public LorvomexAdministrationUserElementType() {
            this.listActions = new System.Collections.Generic.List<IListedDetailedElementTypeAction>();
            this.listActions.Add(new LorvomexAdministrationUserAddNewAction());
            this.listActions.Add(new LorvomexAdministrationUserDeleteAction());
            this.elementActions = new System.Collections.Generic.List<IListedDetailedElementAction>();
            this.elementActions.Add(new LorvomexAdministrationUserBlockAction());
            this.elementActions.Add(new LorvomexAdministrationUserUnblockAction());
            this.elementActions.Add(new LorvomexAdministrationUserResetPasswordAction());
            // The signature action is appended after the block, unblock and reset-password
            // actions.
            this.elementActions.Add(new LorvomexAdministrationUserAddSignatureAction());
            this.features = new System.Collections.Generic.List<IListedDetailedElementFeature>();
            this.features.Add(new LorvomexAdministrationUserLoginFeature());
            this.features.Add(new LorvomexAdministrationUserFirstNameFeature());
            this.features.Add(new LorvomexAdministrationUserSurnameFeature());
            // Features are added in the same order GetFeatureValue checks them: login, first name,
            // surname, PESEL.
            this.features.Add(new LorvomexAdministrationUserPESELFeature());
        }
        
        public string XmlElementName {
            get {
                return xmlElementName;
            }
        }
        
        public System.Guid Parent {
            get {
                // Empty parent id together with InheritFromParent false means this type has no
                // parent type.
                return System.Guid.Empty;
            }
        }
        
        public System.Collections.Generic.List<IListedDetailedElementTypeAction> ListActions {
            get {
                // The list objects themselves are returned, so a caller that changes them changes
                // this type's configuration.
                return this.listActions;
            }
        }
        
        public System.Collections.Generic.List<IListedDetailedElementAction> ElementActions {
            get {
                return this.elementActions;
            }
        }
        
        public System.Collections.Generic.List<IListedDetailedElementFeature> Features {
            get {
                return this.features;
            }
        }
        
        public System.Drawing.Image ListImage {
            get {
                return PrilaDex.Resources.PublicImageResource.User_16;
            }
        }
        
        public bool InheritFromParent {
            get {
                return false;
            }
        }
        
        public System.Guid Identifier {
            get {
                return identifier;
            }
        }
        
        public string Name {
            get {
                return EdsTextResource.Users;
            }
        }
        
        public string HelpKeyWordForFilter {
            get {
                return "150307";
            }
        }
        
        public string HelpKeyWordForList {
            get {
                return "150131";
            }
        }
        
        public string HelpKeyWordForChooseElement {
            get {
                return "150615";
            }
        }
        
        public string HelpKeyWordForChooseElements {
            get {
                return "150616";
            }
        }
        
        public IListedDetailedSorter DefaultSorter {
            get {
                // No default sorter is supplied.
                return null;
            }
        }
        
        /// <summary>
        /// Starts from a fresh EnableState and changes it only when both the users-management right
        /// check and the admin-role check fail; for example, an admin without the right still gets
        /// the unchanged state.
        /// </summary>
        public EnableState Enable {
            get {
                EnableState enable = new EnableState();
                Symfonia.Common.Defs.IResult checkRight = PrilaDex.Tools.SecurityManager.CheckCurrentUserOperationRight(PrilaDex.CorePermissions.UsersManagement);
                if (checkRight.Error) {
                    if (Symfonia.Common.Users.FRoles.HasAdminRole().Error) {
                        enable.Enable = false;
                        // The reason text comes from the failed rights check, not from the role
                        // check.
                        enable.Reason = PrilaDex.Messenger.FindUserMessage(checkRight, false);
                    }
                }
                return enable;
            }
        }
        
        public bool PartialReadEnabled {
            get {
                return false;
            }
        }
        
        public Symfonia.Common.Defs.IResult GetElementsCount(out int elementCount, System.Collections.Generic.List<IListedDetailedElementFeatureGroupValue> filters) {
            Symfonia.Common.Defs.CResult result = new Symfonia.Common.Defs.CResult("UserElementType.GetElementsCount");
            // Assigned before the try so the out parameter holds 0 on every error path.
            elementCount = 0;
            try {
                System.Collections.Generic.List<PrilaDex.IPersonalizedUser> users;
                // The count is found by loading the full filtered user list through the same call
                // GetElements uses and taking its Count; a null list leaves the count at 0.
                if (result.Add(PrilaDex.DocumentsSystem.Services.Facades.ListedUserService.GetUsers(out users, filters)).Error) {
                    return result;
                }
                if ((users != null)) {
                    elementCount = users.Count;
                }
            }
            catch (System.Exception e) {
                // Exceptions end up in the returned result; elementCount stays at 0 unless the
                // count was already set.
                result.Add(e);
            }
            return result;
        }
        
        public Symfonia.Common.Defs.IResult GetPartialElements(out System.Collections.Generic.List<IListedDetailedElement> elements, System.Collections.Generic.List<IListedDetailedElementFeature> visibleFeatures, System.Collections.Generic.List<IListedDetailedElementFeatureGroupValue> filters) {
            elements = null;
            return new Symfonia.Common.Defs.CResult("GetPartialElements");
        }
        
        public Symfonia.Common.Defs.IResult GetElements(out System.Collections.Generic.List<IListedDetailedElement> elements, System.Collections.Generic.List<IListedDetailedElementFeatureGroupValue> filters) {
            Symfonia.Common.Defs.CResult result = new Symfonia.Common.Defs.CResult("UserElementType.GetElements");
            // Created before the try, so the caller always receives a list and never null; on an
            // error it is empty, or partly filled if the exception came mid-loop.
            elements = new System.Collections.Generic.List<IListedDetailedElement>();
            try {
                System.Collections.Generic.List<PrilaDex.IPersonalizedUser> users;
                // Same filtered query as GetElementsCount, so the count and the loaded rows agree
                // for the same filters.
                if (result.Add(PrilaDex.DocumentsSystem.Services.Facades.ListedUserService.GetUsers(out users, filters)).Error) {
                    return result;
                }
                if ((users != null)) {
                    foreach (PrilaDex.IPersonalizedUser user in users) {
                        // One element per user, in the order the facade returned them.
                        elements.Add(new LorvomexAdministrationUserElement(user));
                    }
                }
            }
            catch (System.Exception e) {
                result.Add(e);
            }
            return result;
        }
        
        /// <summary>
        /// Loads specific users by GUID through PersonalizedUserService instead of the filtered
        /// ListedUserService query.
        /// </summary>
        public Symfonia.Common.Defs.IResult GetElementsByGuids(out System.Collections.Generic.List<IListedDetailedElement> elements, System.Collections.Generic.List<System.Guid> guids) {
            Symfonia.Common.Defs.CResult result = new Symfonia.Common.Defs.CResult("UserElementType.GetElementsByGuids");
            // As in GetElements, the caller gets an empty list rather than null when loading
            // fails.
            elements = new System.Collections.Generic.List<IListedDetailedElement>();
            try {
                System.Collections.Generic.List<PrilaDex.IPersonalizedUser> users;
                if (result.Add(PrilaDex.DocumentsSystem.Services.Facades.PersonalizedUserService.GetUsers(out users, guids)).Error) {
                    return result;
                }
                foreach (PrilaDex.IPersonalizedUser user in users) {
                    elements.Add(new LorvomexAdministrationUserElement(user));
                }
            }
            catch (System.Exception e) {
                // Exceptions are recorded in the result, not rethrown.
                result.Add(e);
            }
            return result;
        }
    }
}
namespace PrilaDex.DocumentsSystem.Services.Facades {
    
    /// <summary>
    /// Fasada obsługująca wysyłanie deklaracji na webapi
    /// </summary>
    public class SendElectronicDeclarations : ISendElectronicDeclarations {
        
        /// <summary>
        /// Does the HTTP work; this class only builds URLs, query parameters, headers and bodies
        /// for it.
        /// </summary>
        private readonly PrilaDex.Common.Business.HttpClientFacade.IHttpClientFacade _httpClientFacade;
        
        private readonly Microsoft.Practices.Prism.Logging.ILoggerFacade _logger;
        
        /// <summary>
        /// Read from the EDeclaration:BaseUrl setting with trailing spaces and slashes trimmed, so
        /// the "{0}/{1}" formats below never produce a double slash; null when the setting is
        /// absent.
        /// </summary>
        private readonly string _baseUrl;
        
        /// <summary>
        /// The parts below combine into paths: base X gives X/edeklaracje/api/v1/draft-documents
        /// for sending and X/edeklaracje/api/v1/documents/all for the status list.
        /// </summary>
        private const string _apiVersion = "v1";
        
        private const string _postEndPoint = "draft-documents";
        
        private const string _getAllDocuments = "documents/all";
        
        private const string _baseApiEndpoint = "edeklaracje/api";
        
        /// <summary>
        /// Set once in the constructor by SetTenantAndCompanyId and reused by every request
        /// afterwards.
        /// </summary>
        private string _tenantId;
        
        private string _companyId;

        /// <summary>
        /// Native call used below as the window-handle delegate for the token provider.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint="GetForegroundWindow")]
        private static extern System.IntPtr GetForegroundWindow();
        
        /// <summary>
        /// Cached token; SetTokenIfNotSetAlreadyAsync fills it only while it is null, and the
        /// public setter lets callers provide or clear it.
        /// </summary>
        public Symfonia.PL.Common.eArchive.Authorization.DTO.Token TokenDto { get; set; }
        
        public SendElectronicDeclarations(PrilaDex.Common.Business.HttpClientFacade.IHttpClientFacade httpClientFacade, Microsoft.Practices.Prism.Logging.ILoggerFacade logger) {
            _httpClientFacade = httpClientFacade;
            _logger = logger;
            // The ?. keeps a missing setting as null instead of throwing here.
            _baseUrl = (System.Configuration.ConfigurationManager.AppSettings.Get("EDeclaration:BaseUrl")?.TrimEnd(new char[] {
                        ' ',
                        '/'}));
            // Runs last and throws when the company key is missing or malformed, so construction
            // fails without a usable tenant and company id.
            this.SetTenantAndCompanyId();
        }
        
        /// <summary>
        /// Jeśli nie została dodana lub uzyskana wcześniej, to ustawia autentykację AdB2C.
        /// </summary>
        public async System.Threading.Tasks.Task<Symfonia.PL.Common.eArchive.Authorization.DTO.Token> SetTokenIfNotSetAlreadyAsync() {
            // When no token is set, the calling thread blocks for one second and the field is
            // checked again, so a token stored meanwhile through the setter is reused instead of
            // starting a new login.
            if ((this.TokenDto == null)) {
                System.Threading.Thread.Sleep(1000);
            }
            if ((this.TokenDto == null)) {
                // Only this path asks the provider for a token; the result is cached, so later
                // calls return it without contacting AdB2C.
                this.TokenDto = await this.GetTokenOrForceLoginAsync();
            }
            return this.TokenDto;
        }
        
        /// <summary>
        /// Pobiera nowy AdB2C token.
        /// </summary>
        private async System.Threading.Tasks.Task<Symfonia.PL.Common.eArchive.Authorization.DTO.Token> GetTokenOrForceLoginAsync() {
            string sModuleCode = PrilaDex.Tools.ApplicationLineResourcesManager.GetTextResource(ApplicationFuncionality.ClientServer, PrilaDex.Tools.ApplicationLineResourcesManager.APP_HelpModuleCode);
            string clientId = System.Configuration.ConfigurationManager.AppSettings.Get("EDeclaration:ClientId");
            string authenticationDomain = System.Configuration.ConfigurationManager.AppSettings.Get("EDeclaration:AuthenticationDomain");
            string tenantName = System.Configuration.ConfigurationManager.AppSettings.Get("EDeclaration:TenantName");
            // The scope is trimmed of trailing spaces and slashes, the same way as the base URL.
            string apiScope = System.Configuration.ConfigurationManager.AppSettings.Get("EDeclaration:ApiScope")?.TrimEnd(new char[] {
                        ' ',
                        '/'});
            string policySignUpSignIn = System.Configuration.ConfigurationManager.AppSettings.Get("EDeclaration:PolicySignUpSignIn");
            string extraQueryParameters = System.Configuration.ConfigurationManager.AppSettings.Get("EDeclaration:ExtraQueryParameters");
            // Passed as a delegate, so the provider reads the foreground window only when it calls
            // it.
            System.Func<System.IntPtr> mainWindowPrt = GetForegroundWindow;
            // A new provider is built on each call from the EDeclaration:* settings read just
            // above.
            Symfonia.PL.Common.eArchive.Authorization.Providers.TokenProviderAdB2C tokenProvider = new Symfonia.PL.Common.eArchive.Authorization.Providers.TokenProviderAdB2C(clientId, authenticationDomain, tenantName, apiScope, policySignUpSignIn, mainWindowPrt, "LorvomexEDeclarations", extraQueryParameters);
            // The scope is also set explicitly on the provider before the token is requested.
            await tokenProvider.SetScope(apiScope);
            return await tokenProvider.GetTokenAsync(true);
        }
        
        public async System.Threading.Tasks.Task<TResponse> SendDocumentAsync<TResponse>(string documentId, string xmlContent, string accessToken, System.Threading.CancellationToken cancellationToken) {
            PrilaDex.App.Interfaces.IApplicationInfo applicationInfo = Symfonia.Common.Defs.FServiceLocator.GetInstance<PrilaDex.App.Interfaces.IApplicationInfo>();
            // The body combines the caller's document id and XML with the company id parsed in the
            // constructor and the module code of the running application.
            SendDocumentContract objToSend = new SendDocumentContract() { Id = documentId, CompanyId = _companyId, XmlContent = xmlContent, Source = applicationInfo.ModuleCode };
            System.Collections.Generic.Dictionary<string, string> headerParamDict = this.GetHeaderParamDictionary();
            // URL is base/edeklaracje/api/v1/draft-documents, sent as a POST with the TenantId
            // header.
            string urlToService = string.Format("{0}/{1}/{2}/{3}", _baseUrl, _baseApiEndpoint, _apiVersion, _postEndPoint);
            _logger.Log("Sending documents for companyId: " + _companyId + ", Url: " + urlToService, Microsoft.Practices.Prism.Logging.Category.Info, Microsoft.Practices.Prism.Logging.Priority.Low);
            TResponse result = await _httpClientFacade.SendHttpMessage<TResponse, SendDocumentContract>(urlToService, accessToken, System.Net.Http.HttpMethod.Post, cancellationToken, objToSend, null, headerParamDict);
			 // The as-cast yields null for any other response type, so the creation log is written
			 // only when TResponse is DocumentCreated and the response is not null.
			 DocumentCreated dc = result as DocumentCreated;
            if (dc != null) _logger.Log("Documentcreated companyId: " + _companyId + ", id: " + dc.Id, Microsoft.Practices.Prism.Logging.Category.Info, Microsoft.Practices.Prism.Logging.Priority.Low);
            return result;
        }
        
        public async System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<PrilaDex.DocumentsSystem.EDeclarations.DocumentInfoDto>> GetDocumentListInfoAsync(System.Collections.Generic.IList<string> documentIds, string tenantId, string companyId, string accessToken, System.Threading.CancellationToken cancellationToken) {
            // Builds base/edeklaracje/api/v1/documents/all, sent as a GET with no body and the
            // query built from the document ids.
            string urlToService = string.Format("{0}/{1}/{2}/{3}", _baseUrl, _baseApiEndpoint, _apiVersion, _getAllDocuments);
            // With the default paging the query asks for page 1 with page size 10; for ids a and b
            // the Filter is Id == "a" || Id == "b".
            System.Collections.Generic.Dictionary<string, string> queryParamsDict = GetParamsDictionary(documentIds, tenantId, companyId);
            // The TenantId header is taken from the field parsed in the constructor.
            System.Collections.Generic.Dictionary<string, string> headerParamDict = this.GetHeaderParamDictionary();
            
            DownloadDocumentStatus result = await _httpClientFacade.SendHttpMessage<DownloadDocumentStatus, SendDocumentContract>(urlToService, accessToken, System.Net.Http.HttpMethod.Get, cancellationToken, null, queryParamsDict, headerParamDict);
            _logger.Log(string.Format("Requesting DocumentListInfo for {0} docs. Resulted: {1} tenantId: {2}, companyId: {3}, Url: {4}", documentIds.Count, result.TotalCount, tenantId, companyId, urlToService), Microsoft.Practices.Prism.Logging.Category.Info, Microsoft.Practices.Prism.Logging.Priority.Low);
            // Only the Items of the paged response are returned; the paging values appear only in
            // the log line above.
            return result.Items;
        }
        
        /// <summary>
        /// Wypełnia headery, które muszą być ustawione wraz z requestem.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, string> GetHeaderParamDictionary() {
            // The only header added is TenantId, holding the value parsed from the company key.
            System.Collections.Generic.Dictionary<string, string> builder = new System.Collections.Generic.Dictionary<string, string>() {
                {
                    "TenantId",
                    _tenantId}};
            return builder;
        }
        
        /// <summary>
        ///     Ustawia TenantId i CompanyId na podstawie klucza usługi, parsując ArchCompanyId.
        /// </summary>
        /// <exception cref="T:System.Exception">Nie podano klucza lub klucz usługi jest uszkodzony.</exception>
        private void SetTenantAndCompanyId() {
            Symfonia.Common.Subjects.Company.ICompany company;
            // Reads the current company; a missing company and a null or empty ArchCompanyId both
            // lead to the exception below.
            Symfonia.Common.Subjects.Company.FCompany.GetCompany(out company);
            if (((company == null) 
                        || string.IsNullOrEmpty(company.ArchCompanyId))) {
                throw new System.Exception("Nie podano klucza integracji z Chmurą Symfonii. Uzupełnij klucz w danych firmy.");
            }
            try {
                // The key has the form tenant;company: "T;C" gives tenant T and company C, and
                // parts after the second are ignored.
                string[] parameters = company.ArchCompanyId.Split(';');
                this._tenantId = parameters[0];
                // A key with no semicolon makes this index out of range; the catch turns that into
                // the same exception as a missing key.
                this._companyId = parameters[1];
            }
            catch (System.Exception) {
                throw new System.Exception("Nie podano klucza integracji z Chmurą Symfonii. Uzupełnij klucz w danych firmy.");
            }
        }
        
        /// <summary>
        /// Generuje parametry do query'ki. Parametry: filtrowanie, strona i ilość na stronę
        /// </summary>
        /// <param name="documentIds">Jeśli mają zostać zaciągnięte jedynie wybrane dokumenty na podstawie ich ID</param>
        /// <param name="tenantId">Id tenanta</param>
        /// <param name="companyId">Id firmy</param>
        /// <param name="pageNumber">Sprawdzana strona</param>
        /// <param name="pageSize">Ilość na stronę</param>
        private static System.Collections.Generic.Dictionary<string, string> GetParamsDictionary(System.Collections.Generic.IList<string> documentIds, string tenantId, string companyId, int pageNumber = 1, int pageSize = 10) {
            System.Text.StringBuilder filter = new System.Text.StringBuilder();
            // An empty id list gives an empty Filter string, because string.Join over no items
            // returns "".
            filter = GetFilterForDocumnetIdList(filter, documentIds);
            System.Collections.Generic.Dictionary<string, string> paramsDict = new System.Collections.Generic.Dictionary<string, string>();
            // Filter is added first, then pageNumber and pageSize, so the dictionary holds exactly
            // these three keys.
            paramsDict.Add("Filter", filter.ToString());
            AddPagingFilters(paramsDict, pageNumber, pageSize);
            return paramsDict;
        }
        
        /// <summary>
        /// Do istniejącego parametrów dodaje parametry dotyczące paginacji
        /// </summary>
        /// <param name="paramsDict">Słownik z obecne dodanymi parametrami</param>
        /// <param name="pageNumber">Sprawdzana strona</param>
        /// <param name="pageSize">Ilość na stronę</param>
        private static void AddPagingFilters(System.Collections.Generic.Dictionary<string, string> paramsDict, int pageNumber, int pageSize) {
            // Numbers go in as strings formatted with ToString().
            paramsDict.Add("pageNumber", pageNumber.ToString());
            paramsDict.Add("pageSize", pageSize.ToString());
        }
        
        /// <summary>
        /// Do istniejącego filtra dodaje warunki na identyfikatory dokumentów
        /// </summary>
        private static System.Text.StringBuilder GetFilterForDocumnetIdList(System.Text.StringBuilder sb, System.Collections.Generic.IList<string> documentIds) {
            // Each id is wrapped in double quotes and the conditions are joined with ||, so a
            // document matches when it has any of the ids.
            sb.Append(string.Join(" || ", System.Linq.Enumerable.Select(documentIds, id => "Id == \"" + id + "\"")));
            return sb;
        }
        
        /// <summary>
        /// Filter dotyczący Twenanta i firmy
        /// </summary>
        /// <param name="sb">StringBuilder na który zostanie nanoszony filtr</param>
        /// <param name="tenantId">Id tenanta</param>
        /// <param name="companyId">Id firmy</param>
        private static System.Text.StringBuilder GetFilterForTenantAndCompany(System.Text.StringBuilder sb, string tenantId, string companyId) {
            sb.Append(string.Format("tenantId == \"{0}\" && ", tenantId));
            sb.Append(string.Format("companyId == \"{0}\"", companyId));
            return sb;
        }
        
        
        /// <summary>
        /// Dokument, który ma być wysłany na API.
        /// </summary>
        internal class SendDocumentContract {
			
			/// <summary>
			/// Document id supplied by the caller of SendDocumentAsync.
			/// </summary>
			public string Id { get; set; }
			
			/// <summary>
			/// Company id parsed from the second part of the company key.
			/// </summary>
			public string CompanyId { get; set; }
			
			/// <summary>
			/// Declaration XML passed through as a string.
			/// </summary>
			public string XmlContent { get; set; }
			
			/// <summary>
			/// Module code of the running application.
			/// </summary>
			public string Source { get; set; }
        }
        
        /// <summary>
        /// Odpowiedź na zapytanie o status wysyłki
        /// </summary>
        internal class DownloadDocumentStatus {
			
			/// <summary>
			/// Document infos returned to the caller of GetDocumentListInfoAsync.
			/// </summary>
			public System.Collections.Generic.IEnumerable<PrilaDex.DocumentsSystem.EDeclarations.DocumentInfoDto> Items { get; set; }
			
			/// <summary>
			/// Used only in the request log line.
			/// </summary>
			public int TotalCount { get; set; }
			
			public int PageNumber { get; set; }
			
			public int PageSize { get; set; }
			
			public int TotalPages { get; set; }
        }
        
        /// <summary>
        /// Dokument utworzony
        /// </summary>
        internal class DocumentCreated {
			
			/// <summary>
			/// Id of the created draft; written to the log after a successful send.
			/// </summary>
			public string Id { get; set; }
        }
    }
    
    /// <summary>
    /// This callback handler intent is to be put here if any valuable informations
    /// should be shared with the client (app configuration or list of active 
    /// contractors for example)
    /// </summary>
    public class CallbackHandler : PrilaDex.Puchatek.AppClient.ICallbackHandler {
        
        /// <summary>
        /// Can be used to pass any custom configuration to the client.
        /// </summary>
        /// <returns>
        /// configuration for puchatek's client
        /// </returns>
        public System.Collections.Generic.IDictionary<string, string> LoadConfig() {
            // Returns null, so no custom configuration is passed to the client.
            return null;
        }
        
        /// <summary>
        /// Can be used to store configuration retrieved from the client
        /// </summary>
        /// <param name="config">configuration of puchatek's client</param>
        public void SaveConfig(System.Collections.Generic.IDictionary<string, string> config) {
        }
        
        /// <summary>
        /// Fetching contractors is not supported.
        /// </summary>
        /// <returns>fetch all contractors</returns>
        public System.Collections.Generic.List<PrilaDex.Puchatek.AppClient.ContractorRequest> GetAllContractors() {
            throw new System.NotImplementedException();
        }
    }
}
