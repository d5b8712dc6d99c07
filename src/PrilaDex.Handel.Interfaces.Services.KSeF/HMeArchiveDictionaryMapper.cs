using System;
using System.Collections.Generic;
using Symfonia.Common.DAL;

namespace PrilaDex.Handel.Interfaces.Services.KSeF
{
    /// <summary>
    /// The eArchive mappings of the company database's trade schema, table sh_hm_map (whose layout no file of the first
    /// commit gives: here a mapping's name, the trade value and the value it maps to, created when missing). The
    /// program asks, by the document's base type, whether it is a KSeF invoice, a self-billing, a margin or an advance
    /// invoice (each a map of the question's name) and which KSeF invoice kind its template maps to
    /// ("SaleDocumentTemplateToKsef"); the mapping keys and the payment types have no caller and are not written.
    /// </summary>
    public class HMeArchiveDictionaryMapper : IHMeArchiveDictionaryMapper
    {
        public bool IsKsefDocumentType(int baseType) => IsIn("KsefDocumentType", baseType);
        public bool IsSelfBilling(int baseType) => IsIn("SelfBilling", baseType);
        public bool IsMargin(int baseType) => IsIn("Margin", baseType);
        public bool IsAdvanceInvoice(int baseType) => IsIn("AdvanceInvoice", baseType);
        public bool IsNewAdvanceInvoice(int baseType) => IsIn("NewAdvanceInvoice", baseType);

        /// <summary>The KSeF invoice kind of a template; null when the template maps to none.</summary>
        public string GetSaleDocumentTemplateToKsefMapping(int documentTemplateId) => Mapped("SaleDocumentTemplateToKsef", documentTemplateId) as string;

        private static bool IsIn(string map, int value) => Mapped(map, value) != null;

        private static object Mapped(string map, int value)
        {
            DALSql.Ensure(typeof(HMeArchiveDictionaryMapper).FullName,
                "IF SCHEMA_ID('HM') IS NULL EXEC('CREATE SCHEMA HM');" +
                "IF OBJECT_ID('HM.sh_hm_map') IS NULL CREATE TABLE HM.sh_hm_map (MapName nvarchar(100) NOT NULL, HmValue nvarchar(100) NOT NULL," +
                " MappedValue nvarchar(400) NULL, PRIMARY KEY (MapName, HmValue))");
            return DALSql.Scalar("SELECT TOP 1 ISNULL(MappedValue, '') FROM HM.sh_hm_map WHERE MapName = @p0 AND HmValue = @p1", map, value.ToString());
        }

        public List<int> GetDocumentTypeMappingKeys() => throw NotWritten();
        public string GetPaymentTypeMapping(string name) => throw NotWritten();

        private static NotSupportedException NotWritten() =>
            new NotSupportedException("To mapowanie eArchiwum (sh_hm_map) nie ma w programie wywołania i nie jest napisane.");
    }
}
