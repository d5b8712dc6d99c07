namespace PrilaDex.FK.Api.Interfaces.DTO
{
    /// <summary>An account chosen for a marker operation: its number, level of analytics and KR markers.</summary>
    public class AccountMarkersOperationDTO
    {
        public short YearId { get; set; }
        public int AccountId { get; set; }
        public string Account { get; set; }
        public int Level { get; set; }
        public string JpkMarkerKR1 { get; set; }
        public string JpkMarkerKR2 { get; set; }
    }
}
