using PrilaDex.FK.Api.Interfaces.Enums;

namespace PrilaDex.FK.Api.Interfaces.DTO
{
    /// <summary>An accounting arrangement (balance or P&amp;L layout) of one year.</summary>
    public class AccountingArrangementDTO
    {
        public int Id { get; set; }
        public int YearId { get; set; }
        public AccountingArrangementType Type { get; set; }
        public string Name { get; set; }
    }
}
