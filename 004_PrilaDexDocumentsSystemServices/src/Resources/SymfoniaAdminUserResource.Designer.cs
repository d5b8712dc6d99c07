namespace PrilaDex.DocumentsSystem.Services.Resources
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Silnie typowane zasoby tekstów modułu administracji użytkownikami.
    /// </summary>
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [DebuggerNonUserCode]
    internal class SymfoniaAdminUserResource
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal SymfoniaAdminUserResource()
        {
        }

        /// <summary>
        /// Pobiera menedżer zasobów używany przez tę klasę.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("PrilaDex.DocumentsSystem.Services.Resources.SymfoniaAdminUserResource", typeof(SymfoniaAdminUserResource).Assembly);
                }

                return resourceMan;
            }
        }

        /// <summary>
        /// Pobiera lub ustawia kulturę używaną przy odczycie zasobów.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string AgreementAddingNew { get { return ResourceManager.GetString("AgreementAddingNew", resourceCulture); } }

        internal static string AgreementConfirmation { get { return ResourceManager.GetString("AgreementConfirmation", resourceCulture); } }

        internal static string AgreementDeleting { get { return ResourceManager.GetString("AgreementDeleting", resourceCulture); } }

        internal static string AgreementExportTo { get { return ResourceManager.GetString("AgreementExportTo", resourceCulture); } }

        internal static string Agreements { get { return ResourceManager.GetString("Agreements", resourceCulture); } }

        internal static string AgreementSending { get { return ResourceManager.GetString("AgreementSending", resourceCulture); } }

        internal static string AgreementSigning { get { return ResourceManager.GetString("AgreementSigning", resourceCulture); } }

        internal static string AgreementUnconfirmation { get { return ResourceManager.GetString("AgreementUnconfirmation", resourceCulture); } }

        internal static string Automation { get { return ResourceManager.GetString("Automation", resourceCulture); } }

        internal static string ConfirmAgreementConfirm { get { return ResourceManager.GetString("ConfirmAgreementConfirm", resourceCulture); } }

        internal static string ConfirmAgreementDelete { get { return ResourceManager.GetString("ConfirmAgreementDelete", resourceCulture); } }

        internal static string ConfirmAgreementsConfirm { get { return ResourceManager.GetString("ConfirmAgreementsConfirm", resourceCulture); } }

        internal static string ConfirmAgreementsDelete { get { return ResourceManager.GetString("ConfirmAgreementsDelete", resourceCulture); } }

        internal static string ConfirmAgreementsUnconfirm { get { return ResourceManager.GetString("ConfirmAgreementsUnconfirm", resourceCulture); } }

        internal static string ConfirmAgreementUnconfirm { get { return ResourceManager.GetString("ConfirmAgreementUnconfirm", resourceCulture); } }

        internal static string ConfirmUserBlock { get { return ResourceManager.GetString("ConfirmUserBlock", resourceCulture); } }

        internal static string ConfirmUserDelete { get { return ResourceManager.GetString("ConfirmUserDelete", resourceCulture); } }

        internal static string ConfirmUsersBlock { get { return ResourceManager.GetString("ConfirmUsersBlock", resourceCulture); } }

        internal static string ConfirmUsersDelete { get { return ResourceManager.GetString("ConfirmUsersDelete", resourceCulture); } }

        internal static string ConfirmUsersUnblock { get { return ResourceManager.GetString("ConfirmUsersUnblock", resourceCulture); } }

        internal static string ConfirmUserUnblock { get { return ResourceManager.GetString("ConfirmUserUnblock", resourceCulture); } }

        internal static string FirmAddingNew { get { return ResourceManager.GetString("FirmAddingNew", resourceCulture); } }

        internal static string FirmRemoving { get { return ResourceManager.GetString("FirmRemoving", resourceCulture); } }

        internal static string Firms { get { return ResourceManager.GetString("Firms", resourceCulture); } }

        internal static string Homepage { get { return ResourceManager.GetString("Homepage", resourceCulture); } }

        internal static string MainHelpFileName { get { return ResourceManager.GetString("MainHelpFileName", resourceCulture); } }

        internal static string Settings { get { return ResourceManager.GetString("Settings", resourceCulture); } }

        internal static string TemplateAddingNew { get { return ResourceManager.GetString("TemplateAddingNew", resourceCulture); } }

        internal static string TemplateDeleting { get { return ResourceManager.GetString("TemplateDeleting", resourceCulture); } }

        internal static string Templates { get { return ResourceManager.GetString("Templates", resourceCulture); } }

        internal static string UserAddingNew { get { return ResourceManager.GetString("UserAddingNew", resourceCulture); } }

        internal static string UserAddSignature { get { return ResourceManager.GetString("UserAddSignature", resourceCulture); } }

        internal static string UserDeleting { get { return ResourceManager.GetString("UserDeleting", resourceCulture); } }

        internal static string UserFirstname { get { return ResourceManager.GetString("UserFirstname", resourceCulture); } }

        internal static string UserLogin { get { return ResourceManager.GetString("UserLogin", resourceCulture); } }

        internal static string UserManualFileName { get { return ResourceManager.GetString("UserManualFileName", resourceCulture); } }

        internal static string UserResetingPassword { get { return ResourceManager.GetString("UserResetingPassword", resourceCulture); } }

        internal static string UserResetPassword { get { return ResourceManager.GetString("UserResetPassword", resourceCulture); } }

        internal static string Users { get { return ResourceManager.GetString("Users", resourceCulture); } }

        internal static string UserSurname { get { return ResourceManager.GetString("UserSurname", resourceCulture); } }
    }
}
