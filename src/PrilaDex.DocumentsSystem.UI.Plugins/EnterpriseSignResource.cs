namespace PrilaDex.DocumentsSystem.UI.Plugins
{
    /// <summary>Titles of the signing steps: with an electronic seal (stamps on) or an electronic signature.</summary>
    internal static class EnterpriseSignResource
    {
        internal static string General_ElectronicStamp_Title => "Pieczęć elektroniczna";

        internal static string General_ElectronicSignature_Title => "Podpis elektroniczny";
    }

    /// <summary>Help topics of the documents-system wizards that product lines may extend.</summary>
    internal static class ApplicationExtendibilityResource
    {
        /// <summary>Signing agreements: the topic of signing documents (160209).</summary>
        internal static string DocumentsSystem_HelpKeyWord_SignAgreement => "160209";
    }
}
