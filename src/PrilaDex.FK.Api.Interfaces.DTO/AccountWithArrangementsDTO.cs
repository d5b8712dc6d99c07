namespace PrilaDex.FK.Api.Interfaces.DTO
{
    /// <summary>An account of the chart with its level numbers, its positions in the balance and P&amp;L
    /// arrangements, remark flags and current markers.</summary>
    public class AccountWithArrangementsDTO
    {
        public int YearId { get; set; }
        public int AccountId { get; set; }
        public int Level0 { get; set; }
        public int Level1 { get; set; }
        public int Level2 { get; set; }
        public int Level3 { get; set; }
        public int Level4 { get; set; }
        public int Level5 { get; set; }
        public string Position1Description { get; set; }
        public string Position2Description { get; set; }
        public int RemarksFlags { get; set; }
        public bool MarkersExist { get; set; }
        public string JpkMarkerKR1 { get; set; }
        public string JpkMarkerKR2 { get; set; }
        public string JpkMarkerPD { get; set; }
        public bool? IsImportantNote { get; set; }
        public string Note { get; set; }
    }
}
