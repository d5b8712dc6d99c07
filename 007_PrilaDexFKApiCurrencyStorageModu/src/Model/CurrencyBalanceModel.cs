/*
 * Groups one currency's batches into deliveries and releases, next to its balance in that currency
 * and in PLN and the side that balance stands on. Both collections start empty, and as
 * ObservableCollections they notify bound views when items are added or removed.
 */
namespace PrilaDex.FK.Api.CurrencyStorageModule.Model
{
    using System.Collections.ObjectModel;

    using Constants = Interfaces.Constants;
    public class CurrencyBalanceModel
    {
        public string Currency { get; set; }
        public decimal Balance { get; set; }
        public decimal BalancePLN { get; set; }
        public Constants.AccountSide BalanceSide { get; set; }
        public ObservableCollection<BatchModel> Deliveries { get; set; }
        public ObservableCollection<BatchModel> Releases { get; set; }
        public CurrencyBalanceModel()
        {
            Deliveries = new ObservableCollection<BatchModel>();
            Releases = new ObservableCollection<BatchModel>();
        }
    }
}
