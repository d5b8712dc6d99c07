using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Services.KSeF
{
    /// <summary>
    /// Stand-in for the trade program's eArchive mappings (its table sh_hm_map, whose layout no file of the
    /// first commit gives, so no query is written here): each request says so.
    /// </summary>
    public class HMeArchiveDictionaryMapper : IHMeArchiveDictionaryMapper
    {
        public bool IsSelfBilling(int baseType) => throw NotHere();
        public bool IsKsefDocumentType(int baseType) => throw NotHere();
        public bool IsMargin(int baseType) => throw NotHere();
        public bool IsAdvanceInvoice(int baseType) => throw NotHere();
        public bool IsNewAdvanceInvoice(int baseType) => throw NotHere();
        public string GetSaleDocumentTemplateToKsefMapping(int documentTemplateId) => throw NotHere();
        public List<int> GetDocumentTypeMappingKeys() => throw NotHere();
        public string GetPaymentTypeMapping(string name) => throw NotHere();

        private static NotSupportedException NotHere() =>
            new NotSupportedException("Mapowania eArchiwum (sh_hm_map) zna program handlowy, którego tu nie ma.");
    }
}
