namespace PrilaDex.DocumentsSystem.Services.Resources
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Silnie typowane zasoby szablonów wiadomości.
    /// </summary>
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [DebuggerNonUserCode]
    internal class TemplatesRes
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal TemplatesRes()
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
                    resourceMan = new ResourceManager("PrilaDex.DocumentsSystem.Services.Resources.TemplatesRes", typeof(TemplatesRes).Assembly);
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

        internal static string AgreementAnnexMsgSubject { get { return ResourceManager.GetString("AgreementAnnexMsgSubject", resourceCulture); } }

        internal static string AgreementAnnexMsgText { get { return ResourceManager.GetString("AgreementAnnexMsgText", resourceCulture); } }

        internal static string AgreementAnnexTemplate { get { return ResourceManager.GetString("AgreementAnnexTemplate", resourceCulture); } }

        internal static string AgreementMsgSubject { get { return ResourceManager.GetString("AgreementMsgSubject", resourceCulture); } }

        internal static string AgreementMsgText { get { return ResourceManager.GetString("AgreementMsgText", resourceCulture); } }

        internal static string AgreementTemplateSignature { get { return ResourceManager.GetString("AgreementTemplateSignature", resourceCulture); } }

        internal static string AgreementTemplateStamp { get { return ResourceManager.GetString("AgreementTemplateStamp", resourceCulture); } }

        internal static string Deinitialize { get { return ResourceManager.GetString("Deinitialize", resourceCulture); } }

        internal static string FiscalControlPurchaseMsgSubject { get { return ResourceManager.GetString("FiscalControlPurchaseMsgSubject", resourceCulture); } }

        internal static string FiscalControlPurchaseMsgText { get { return ResourceManager.GetString("FiscalControlPurchaseMsgText", resourceCulture); } }

        internal static string FiscalControlSalesMsgSubject { get { return ResourceManager.GetString("FiscalControlSalesMsgSubject", resourceCulture); } }

        internal static string FiscalControlSalesMsgText { get { return ResourceManager.GetString("FiscalControlSalesMsgText", resourceCulture); } }

        internal static string MultiOtherDocsMsgSubject { get { return ResourceManager.GetString("MultiOtherDocsMsgSubject", resourceCulture); } }

        internal static string MultiOtherDocsMsgText { get { return ResourceManager.GetString("MultiOtherDocsMsgText", resourceCulture); } }

        internal static string MultiSalesDocsMsgSubject { get { return ResourceManager.GetString("MultiSalesDocsMsgSubject", resourceCulture); } }

        internal static string MultiSalesDocsMsgText { get { return ResourceManager.GetString("MultiSalesDocsMsgText", resourceCulture); } }

        internal static string OtherDocumentMsgSubject { get { return ResourceManager.GetString("OtherDocumentMsgSubject", resourceCulture); } }

        internal static string OtherDocumentMsgText { get { return ResourceManager.GetString("OtherDocumentMsgText", resourceCulture); } }

        internal static string SalesDocumentMsgSubject { get { return ResourceManager.GetString("SalesDocumentMsgSubject", resourceCulture); } }

        internal static string SalesDocumentMsgText { get { return ResourceManager.GetString("SalesDocumentMsgText", resourceCulture); } }

        internal static string TaxOfficePurchaseMsgSubject { get { return ResourceManager.GetString("TaxOfficePurchaseMsgSubject", resourceCulture); } }

        internal static string TaxOfficePurchaseMsgText { get { return ResourceManager.GetString("TaxOfficePurchaseMsgText", resourceCulture); } }

        internal static string TaxOfficeSaleMsgSubject { get { return ResourceManager.GetString("TaxOfficeSaleMsgSubject", resourceCulture); } }

        internal static string TaxOfficeSaleMsgText { get { return ResourceManager.GetString("TaxOfficeSaleMsgText", resourceCulture); } }
    }
}
