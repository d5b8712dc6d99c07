namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Names of the sections under which XML data is embedded in a document's PDF: the e-invoice, the e-invoicing
    /// agreement, and the identifier of the parent document of an exported package.
    /// </summary>
    public static class Consts
    {
        public const string PdfXmlSectionName_eFaktura = "eFaktura";
        public const string PdfXmlSectionName_eZgoda = "eZgoda";
        public const string PdfXmlSectionName_eDocParentId = "eDocParentId";
    }
}
