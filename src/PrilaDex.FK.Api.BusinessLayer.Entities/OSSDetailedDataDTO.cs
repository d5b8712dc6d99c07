namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>One row of the OSS procedure's detailed data (kept as JSON with the declaration), with the
    /// column names of the stored data: section and tier of the VIU-DO form, countries, supply and rate kinds,
    /// amounts in EUR, and the corrected period.</summary>
    public class OSSDetailedDataDTO
    {
        public int section { get; set; }
        public int tier { get; set; }
        public string skrotDostawy { get; set; }
        public string skrotWysylki { get; set; }
        public string rodzajDostawy { get; set; }
        public string rodzajStawki { get; set; }
        public double? stawka { get; set; }
        public double? nettoEUR { get; set; }
        public double? vatEUR { get; set; }
        public string identyfikatorVAT { get; set; }
        public string identyfikatorNIP { get; set; }
        public int? korektaRok { get; set; }
        public int? korektaKwartal { get; set; }
    }
}
