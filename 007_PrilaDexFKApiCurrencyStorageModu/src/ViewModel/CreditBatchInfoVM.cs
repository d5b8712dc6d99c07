/*
 * Backs a confirm-or-cancel dialog around an editable BatchInfo text. OKCommand sets DialogResult
 * to true and CancelCommand sets it to false, and each setter raises a change notification so a
 * bound view can react.
 */
using DevExpress.Mvvm;

namespace PrilaDex.FK.Api.CurrencyStorageModule.ViewModel
{
    public class CreditBatchInfoVM : BasePropertyChanged
    {
        #region Fields
        /// <summary>
        /// Null until OK or Cancel runs.
        /// </summary>
        bool? dialogResult;
        string batchInfo;
        #endregion Fields

        #region Properties
        public bool? DialogResult
        {
            get
            {
                return dialogResult;
            }

            set
            {
                dialogResult = value;
                OnPropertyChanged("DialogResult");
            }
        }

        public string BatchInfo
        {
            get
            {
                return batchInfo;
            }

            set
            {
                batchInfo = value;
                OnPropertyChanged("BatchInfo");
            }
        }

        /// <summary>
        /// The setters are public, so callers can replace either command after construction.
        /// Neither command checks BatchInfo before setting DialogResult.
        /// </summary>
        public DevExpress.Mvvm.DelegateCommand OKCommand { get; set; }
        public DevExpress.Mvvm.DelegateCommand CancelCommand { get; set; }
        #endregion Properties

        public CreditBatchInfoVM()
        {
            OKCommand = new DelegateCommand(() =>
            {
                DialogResult = true;
            });

            CancelCommand = new DelegateCommand(() =>
            {
                DialogResult = false;
            });
        }
    }
}
