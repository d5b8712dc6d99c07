using System;
using System.Collections.Generic;
using Symfonia.Common.DAL;

namespace PrilaDex.Handel.Interfaces.Services.KSeF
{
    /// <summary>
    /// The eArchive mappings of the company database's trade schema, table sh_hm_map (whose layout no file of the first
    /// commit gives: here a mapping's name, the trade value and the value it maps to, created when missing). The
    /// program asks which document types are KSeF invoices (map "KsefDocumentType", keyed by the document's base type);
    /// the other mappings have no caller in the program and are not written.
    /// </summary>
    public class HMeArchiveDictionaryMapper : IHMeArchiveDictionaryMapper
    {
        public bool IsKsefDocumentType(int baseType)
        {
            DALSql.Ensure(typeof(HMeArchiveDictionaryMapper).FullName,
                "IF SCHEMA_ID('HM') IS NULL EXEC('CREATE SCHEMA HM');" +
                "IF OBJECT_ID('HM.sh_hm_map') IS NULL CREATE TABLE HM.sh_hm_map (MapName nvarchar(100) NOT NULL, HmValue nvarchar(100) NOT NULL," +
                " MappedValue nvarchar(400) NULL, PRIMARY KEY (MapName, HmValue))");
            return DALSql.Scalar("SELECT TOP 1 1 FROM HM.sh_hm_map WHERE MapName = 'KsefDocumentType' AND HmValue = @p0", baseType.ToString()) != null;
        }

        public bool IsSelfBilling(int baseType) => throw NotWritten();
        public bool IsMargin(int baseType) => throw NotWritten();
        public bool IsAdvanceInvoice(int baseType) => throw NotWritten();
        public bool IsNewAdvanceInvoice(int baseType) => throw NotWritten();
        public string GetSaleDocumentTemplateToKsefMapping(int documentTemplateId) => throw NotWritten();
        public List<int> GetDocumentTypeMappingKeys() => throw NotWritten();
        public string GetPaymentTypeMapping(string name) => throw NotWritten();

        private static NotSupportedException NotWritten() =>
            new NotSupportedException("To mapowanie eArchiwum (sh_hm_map) nie ma w programie wywołania i nie jest napisane.");
    }
}
