// Stands in for the e-invoice DTO library's invoice kinds (outside code no registry serves); written from the
// e-invoice services (001 EArchiveInvoiceV1/V2/V3Service), which write a kind's text into the header's RodzajFaktury.
namespace Symfonia.PL.Common.eArchive.DTO
{
    /// <summary>The kinds of a KSeF invoice, as the schema's RodzajFaktury texts. The V1 service names a settlement
    /// invoice ROZ and its correction KOR_ROZ where the V3 service names the same kinds ROZLICZENIE and
    /// KOREKTA_ROZLICZENIA; both give the schema's text.</summary>
    public static class RodzajFaktury
    {
        public const string ZAL = "ZAL";
        public const string KOR_ZAL = "KOR_ZAL";
        public const string ROZ = "ROZ";
        public const string KOR_ROZ = "KOR_ROZ";
        public const string ROZLICZENIE = ROZ;
        public const string KOREKTA_ROZLICZENIA = KOR_ROZ;
    }
}
