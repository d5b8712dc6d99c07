/*
 * Backs a dialog in which the user picks delivery records whose amounts must add up to a
 * transfer's amount. Transfer and Account must be set before calling LoadTransferRecords. That
 * method reads the currency deliveries up to the transfer date on a BackgroundWorker, wraps each
 * one in a TransferRecordModel and subscribes to its selection, so TransferLeft tracks the amount
 * still unassigned. OKCommand closes the dialog with true only when the selected amounts match the
 * transfer; CancelCommand sets false.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using PrilaDex.Common.Interfaces;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.CurrencyStorageModule.Helpers;
using PrilaDex.FK.Api.CurrencyStorageModule.Model;
using PrilaDex.FK.Api.Interfaces;
using Prism.Commands;
using PrilaDex.FK.Api.CurrencyStorageModule.Enums;

namespace PrilaDex.FK.Api.CurrencyStorageModule.ViewModel
{
    public class TransferRecordsVM : BasePropertyChanged
    {
        private readonly IDateProvider dateProvider;
        private readonly IShowMessage showMessage;
        private readonly IFkEvidenceNumbers fkEvidenceNumbers;
        private bool showLoadingPanel;
        public bool ShowLoadingPanel
        {
            get { return showLoadingPanel; }
            set { if (value != showLoadingPanel) { showLoadingPanel = value; OnPropertyChanged(); } }
        }

        private bool? dialogResult;
        public bool? DialogResult
        {
            get { return dialogResult; }
            set { if (value != dialogResult) { dialogResult = value; OnPropertyChanged(); } }
        }

        /// <summary>
        /// Starts at the transfer amount and drops by each selected record's amount: a 100.00
        /// transfer with records of 60.00 and 40.00 both selected leaves 0.00.
        /// </summary>
        private decimal transferLeft;
        public decimal TransferLeft
        {
            get { return transferLeft; }
            set { if (value != transferLeft) { transferLeft = value; OnPropertyChanged(); } }
        }

        public ObservableCollection<TransferRecordModel> TransferRecords { get; set; }
        public BatchModel Transfer { get; set; }
        public AccountModel Account { get; set; }

        public DelegateCommand OKCommand { get; set; }
        public DelegateCommand CancelCommand { get; set; }

        public TransferRecordsVM(IDateProvider dateProvider, IFkEvidenceNumbers fkEvidenceNumbers, IShowMessage showMessage)
        {
            this.dateProvider = dateProvider;
            this.showMessage = showMessage;
            this.fkEvidenceNumbers = fkEvidenceNumbers;
            OKCommand = new DelegateCommand(() =>
            {
                decimal sum = TransferRecords.Where(x => x.IsSelected).Sum(x => x.Record.Amount);
                // Both sides are rounded to 2 places before comparing, so selected amounts of
                // 60.004 and 39.999 (sum 100.003) match a 100.00 transfer. On a mismatch an error
                // shows both totals and the dialog stays open.
                if(Math.Round(sum, 2) == Math.Round(Transfer.Amount, 2))
                    DialogResult = true;
                else
                   showMessage.ShowError("Suma zapisów (" + sum.ToString("n2") + " " + Transfer.Currency + ") nie zgadza się z kwotą transferu (" + Transfer.Amount.ToString("n2") + " " + Transfer.Currency + ")", null);
            });
            CancelCommand = new DelegateCommand(() => { DialogResult = false; });
            TransferRecords = new ObservableCollection<TransferRecordModel>();
        }

        public void LoadTransferRecords()
        {
            List<BatchModel> records = new();

            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += (s, e) =>
            {
                int currentYearId = dateProvider.GetCurrentYearId();
                records = DbHelper.GetCurrencyBatches(this.fkEvidenceNumbers, BatchType.Delivery, currentYearId, Account,
                                    Transfer.Date, Transfer.Currency, null, null, true);
                // Sorted by date and then by record id, so records with the same date keep a fixed
                // order.
                records = records.OrderBy(x => x.Date).ThenBy(x => x.RecordId).ToList();
            };
            bw.RunWorkerCompleted += (s, e) =>
            {
                // TransferLeft is reset before the new rows are added, because every row starts
                // unselected.
                TransferLeft = Transfer.Amount;
                TransferRecords.Clear();
                foreach(var r in records)
                {
                    TransferRecordModel trm = new TransferRecordModel() { IsSelected = false, Record = r };
                    // The handler changes TransferLeft only on IsSelected changes. The setter
                    // raises the event only when the value actually changes, so setting the same
                    // selection twice cannot subtract twice.
                    trm.PropertyChanged += (o, ev) => {
                        if(ev.PropertyName == nameof(TransferRecordModel.IsSelected))
                        {
                            var trr = o as TransferRecordModel;
                            if(trr.IsSelected)
                                TransferLeft -= trr.Record.Amount;
                            else
                                TransferLeft += trr.Record.Amount;
                        }
                    };
                    TransferRecords.Add(trm);
                }
                ShowLoadingPanel = false;
            };

            ShowLoadingPanel = true;
            bw.RunWorkerAsync();
        }
    }
    /// <summary>
    /// Wraps one delivery record with the selection flag the dialog binds to.
    /// </summary>
    public class TransferRecordModel : BasePropertyChanged
    {
        private bool isSelected;

        public bool IsSelected
        {
            get { return isSelected; }
            set { if (value != isSelected) { isSelected = value; OnPropertyChanged(); } }
        }

        public BatchModel Record { get; set; }


    }
}
