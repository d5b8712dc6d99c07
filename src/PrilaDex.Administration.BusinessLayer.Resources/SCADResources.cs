namespace PrilaDex.Administration.BusinessLayer.Resources
{
    /// <summary>Texts of the administration business layer's results.</summary>
    public static class SCADResources
    {
        public static string MSG_DisconnectCompanyResult => "Firma została odłączona.";
    }
}
