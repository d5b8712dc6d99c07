namespace Symfonia.PL.Common.eArchive.DTO.FA3.PodmiotV3Base
{
    /// <summary>Identification of a party of an FA(3) invoice.</summary>
    public class TDaneIdentyfikacyjneV3
    {
        public string NIP { get; set; }
        public string PelnaNazwa { get; set; }
        public string KodUe { get; set; }
        public string NrVatUe { get; set; }
        public string KodKraju { get; set; }
        public string NrId { get; set; }
        public bool? BrakId { get; set; }
    }

    /// <summary>Contact data of a party of an FA(3) invoice.</summary>
    public class TDaneKontaktoweV3
    {
        public string Email { get; set; }
        public string Telefon { get; set; }
    }
}
