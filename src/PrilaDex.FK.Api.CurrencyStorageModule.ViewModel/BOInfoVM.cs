using PrilaDex.FK.Api.CurrencyStorageModule.Model;

namespace PrilaDex.FK.Api.CurrencyStorageModule.ViewModel
{
    /// <summary>
    /// The opening balances (BO) of one storage account, per currency, as BOInfoView edits them;
    /// IsFormValid holds the result of the last cell check.
    /// </summary>
    public class BOInfoVM : BasePropertyChanged
    {
        private StorageAccountModel account;
        private bool isFormValid = true;

        public StorageAccountModel Account
        {
            get { return account; }
            set
            {
                if (value != account)
                {
                    account = value;
                    OnPropertyChanged(nameof(Account));
                }
            }
        }

        public bool IsFormValid
        {
            get { return isFormValid; }
            set
            {
                if (value != isFormValid)
                {
                    isFormValid = value;
                    OnPropertyChanged(nameof(IsFormValid));
                }
            }
        }
    }
}
