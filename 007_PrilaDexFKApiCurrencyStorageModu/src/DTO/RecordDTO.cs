/*
 * Holds one document line: its order, AccountSide, account, amount, description, currency with
 * rate, RateId and RateType, the id of its document and an IdForSettlement.
 */
using PrilaDex.FK.Api.Interfaces.Constants;

namespace PrilaDex.FK.Api.CurrencyStorageModule.DTO
{
    public class RecordDTO
    {
        public int Order { get; set; }
        public AccountSide Side { get; set; }
        public string Account { get; set; }
        public decimal Value { get; set; }
        public string Description { get; set; }
        public string Currency { get; set; }
        public decimal Rate { get; set; }
        public int RateId { get; set; }
        public int RateType { get; set; }
        public int DocumentId { get; set; }
        public int IdForSettlement { get; set; }
    }
}
