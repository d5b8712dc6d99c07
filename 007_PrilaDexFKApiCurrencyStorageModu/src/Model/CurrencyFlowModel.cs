/*
 * Pairs one delivery batch of a currency on an account with a list of release batches. Releases
 * starts as an empty list, so items can be added straight away.
 */
namespace PrilaDex.FK.Api.CurrencyStorageModule.Model
{
    using System.Collections.Generic;

    using Constants = Interfaces.Constants;
    public class CurrencyFlowModel
    {
        public string Currency { get; set; }
        public AccountModel Account { get; set; }
        public BatchModel Delivery { get; set; }
        public Constants.AccountSide DeliverySide{ get; set; }
        public List<BatchModel> Releases { get; set; }
        public CurrencyFlowModel()
        {
            this.Releases = new List<BatchModel>();
        }

    }
}
