namespace Symfonia.PL.Common.eArchive.DTO.FA3.PlatnoscV3
{
    /// <summary>A bank account of the payment of an FA(3) invoice.</summary>
    public class TRachunekBankowyV3
    {
        public string NrRBPL { get; set; }
        public string NrRBZagr { get; set; }
        public string SWIFT { get; set; }
        public int? RachunekWlasnyBanku { get; set; }
        public string NazwaBanku { get; set; }
        public string OpisRachunku { get; set; }
    }
}
