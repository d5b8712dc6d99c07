/*
 * Collects the end date for a rates correction. CalculationDateTo starts at today, OKCommand
 * accepts it only inside the MinDate to MaxDate range, and CancelCommand sets DialogResult to
 * false. The caller must set MinDate and MaxDate before OK runs, because both default to
 * DateTime.MinValue and would then reject today.
 */
using Prism.Commands;
using PrilaDex.Common.Interfaces;
using PrilaDex.FK.Api.CurrencyStorageModule.Services;
using PrilaDex.FK.Api.Interfaces;
using System;

namespace PrilaDex.FK.Api.CurrencyStorageModule.ViewModel
{
    public class RatesCorrectionParametersVM : BasePropertyChanged
    {
        #region Fields
        bool? dialogResult;
        DateTime calculationDateTo;
        CurrencyStorageDS data;
        IDateProvider dateProvider;
        IShowMessage showMessage;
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

        public DateTime CalculationDateTo
        {
            get
            {
                return calculationDateTo;
            }

            set
            {
                calculationDateTo = value;
                OnPropertyChanged("CalculationDateTo");
            }
        }

        public DelegateCommand OKCommand { get; private set; }
        public DelegateCommand CancelCommand { get; private set; }
        /// <summary>
        /// These are plain auto-properties without change notification, so bindings see only values
        /// set before the view reads them.
        /// </summary>
        public DateTime MinDate { get; set; }
        public DateTime MaxDate { get; set; }

        #endregion Properties

        public RatesCorrectionParametersVM(CurrencyStorageDS data, IDateProvider dateProvider, IShowMessage showMessage)
        {
            this.data = data;
            this.dateProvider = dateProvider;
            this.showMessage = showMessage;

            OKCommand = new DelegateCommand(() =>
            {
                // Both bounds are inclusive and are compared including time of day. For example,
                // with MaxDate on the 10th at midnight, the 11th fails while the 10th itself
                // passes.
                if (CalculationDateTo < MinDate || CalculationDateTo > MaxDate)
                {
                    var message = $"Data wykracza poza dopuszczalny zakres.\nData musi mieścić się w zakresie od {MinDate.ToString("yyyy-MM-dd")} do {MaxDate.ToString("yyyy-MM-dd")}";
                    // On a rejected date the error gives the allowed range as yyyy-MM-dd and
                    // DialogResult is left unchanged, so the date can be corrected and OK pressed
                    // again.
                    showMessage.ShowError(message, this);
                    return;
                }

                DialogResult = true;
            });

            CancelCommand = new DelegateCommand(() =>
            {
                DialogResult = false;
            });

            CalculationDateTo = DateTime.Today;
        }
    }
}
