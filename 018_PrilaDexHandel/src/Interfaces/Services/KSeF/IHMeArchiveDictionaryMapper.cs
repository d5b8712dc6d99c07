using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Services.KSeF
{
    /// <summary>
    /// <para>Serwis ze słownikami dla eArchiwum</para>
    /// <para>Mapowania są zdefiniowane w bazie danych schemacie Handel w tabeli sh_hm_map</para>
    /// </summary>
    public interface IHMeArchiveDictionaryMapper
    {
        /// <summary>
        /// Dokument jest samofakturowaniem
        /// </summary>
        /// <param name="baseType"></param>
        /// <returns></returns>
        bool IsSelfBilling(int baseType);

        /// <summary>
        /// Dokument jest jednym z trzech typów dla faktur w KSeF: zaliczowa, VAT,  VW gdzie jest nabywcą
        /// </summary>
        /// <param name="baseType"></param>
        /// <returns></returns>
        bool IsKsefDocumentType(int baseType);

        /// <summary>
        /// Dokument jest dokumentem rozliczenia marży
        /// </summary>
        /// <param name="baseType"></param>
        /// <returns></returns>
        bool IsMargin(int baseType);

        /// <summary>
        /// Dokument jest fakturą zaliczkową
        /// </summary>
        /// <param name="baseType"></param>
        /// <returns></returns>
        bool IsAdvanceInvoice(int baseType);

        /// <summary>
        /// Dokument jest fakturą zaliczkową nowego rodzaju: z 01.2025
        /// </summary>
        /// <param name="baseType"></param>
        /// <returns></returns>
        bool IsNewAdvanceInvoice(int baseType);

        /// <summary>
        /// Maps a sale document template id to its KSeF mapping text.
        /// </summary>
        string GetSaleDocumentTemplateToKsefMapping(int documentTemplateId);

        List<int> GetDocumentTypeMappingKeys();

        /// <summary>
        /// Maps a payment type name to its mapped value, using the same mapping table named above.
        /// </summary>
        string GetPaymentTypeMapping(string name);
    }
}
