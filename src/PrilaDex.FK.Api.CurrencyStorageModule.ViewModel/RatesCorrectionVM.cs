/*
 * Loads the flow of every storage account and currency in the background, then posts the rate
 * differences not yet corrected as one correction document. Refresh fills CurrencyFlow and stores
 * the config in the shared CurrencyStorageDS. Calculate and CorrectionRecords read that stored
 * config. CalculationCommand is enabled only once CurrencyFlow holds rows, so Refresh has
 * completed and set that config before any calculation. Calculate validates the config, asks for a
 * date in a dialog, and builds the entry pairs from the already loaded flow. It prepares and
 * inserts the document through IDocumentService and then refreshes, so the new corrections show in
 * the flow.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using PrilaDex.App.Interfaces.Enums;
using PrilaDex.Common.Interfaces;
using PrilaDex.FK.Api.CurrencyStorageModule.DTO;
using PrilaDex.FK.Api.CurrencyStorageModule.Helpers;
using PrilaDex.FK.Api.CurrencyStorageModule.Model;
using PrilaDex.FK.Api.CurrencyStorageModule.Services;
using PrilaDex.FK.Api.CurrencyStorageModule.View;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.Navigation.Interfaces;
using PrilaDex.Users.Interfaces.Services;
using AccountSide = PrilaDex.FK.Api.Interfaces.Constants.AccountSide;

namespace PrilaDex.FK.Api.CurrencyStorageModule.ViewModel
{
    /// <summary>
    /// The rate-difference correction of the currency storage: the flow of every storage account and
    /// currency with the difference of each release against its lot's rate (ERPHelper), and the
    /// posting of the differences not yet corrected, up to a chosen date, as one PLN document of the
    /// configured correction type. Each correction pair books the storage account (entry described
    /// "rc__&lt;currency&gt;_&lt;account&gt;_&lt;record&gt;-&lt;division&gt;" of the release, as the flow reads
    /// corrections back) against the rate-difference debit or credit account.
    /// </summary>
    public class RatesCorrectionVM : BasePropertyChanged
    {
        private readonly IShowMessage showMessage;
        private readonly IDateProvider dateProvider;
        private readonly IFkEvidenceNumbers fkEvidenceNumbers;
        private readonly IDocumentService documentService;
        private readonly IShellNavigator2 shellNavigator;
        /// <summary>
        /// Refresh writes StorageConfig here, and Calculate and CorrectionRecords read it back
        /// instead of querying the config again.
        /// </summary>
        private readonly CurrencyStorageDS ds;
        private bool showLoadingPanel;

        public ICommonLayoutSettingsService commonLayoutSettingsService;
        public ILoginService loginService;

        public RatesCorrectionVM(IShowMessage showMessage, IDateProvider dateProvider, CurrencyStorageDS ds, IDocumentService documentService,
            IShellNavigator2 shellNavigator, ICommonLayoutSettingsService commonLayoutSettingsService, ILoginService loginService, IFkEvidenceNumbers fkEvidenceNumbers)
        {
            this.showMessage = showMessage;
            this.dateProvider = dateProvider;
            this.ds = ds;
            this.documentService = documentService;
            this.shellNavigator = shellNavigator;
            this.commonLayoutSettingsService = commonLayoutSettingsService;
            this.loginService = loginService;
            this.fkEvidenceNumbers = fkEvidenceNumbers;

            CurrencyFlow = new ObservableCollection<CurrencyFlowModel>();
            RefreshCommand = new DevExpress.Mvvm.DelegateCommand(Refresh, () => !ShowLoadingPanel);
            // Requiring rows also guarantees that a completed Refresh has stored the config that
            // Calculate reads.
            CalculationCommand = new DevExpress.Mvvm.DelegateCommand(Calculate, () => !ShowLoadingPanel && CurrencyFlow.Count > 0);
        }

        public ObservableCollection<CurrencyFlowModel> CurrencyFlow { get; }

        public DevExpress.Mvvm.DelegateCommand RefreshCommand { get; }

        public DevExpress.Mvvm.DelegateCommand CalculationCommand { get; }

        public bool IsExpanded { get; set; }

        public bool IsExportEnabled => CurrencyFlow.Count > 0;

        public bool ShowLoadingPanel
        {
            get { return showLoadingPanel; }
            set { if (value != showLoadingPanel) { showLoadingPanel = value; OnPropertyChanged(); } }
        }

        private void Refresh()
        {
            int yearId = dateProvider.GetCurrentYearId();
            var yearInfo = DbHelper.GetYearInfo(yearId);
            var config = ERPHelper.GetWarehouseStorageConfig(yearInfo.Id);
            // The config is stored before the worker starts, and it is the same config the loaded
            // flow is computed from.
            ds.StorageConfig = config;
            DateTime dateTo = dateProvider.GetCurrentPostingDate();
            if (dateTo > yearInfo.End) dateTo = yearInfo.End;

            var flow = new List<CurrencyFlowModel>();
            var worker = new BackgroundWorker();
            worker.DoWork += (s, e) =>
            {
                var currencies = DbHelper.GetCurrenciesFromTable();
                foreach (var account in config.StorageAccounts)
                    foreach (var currency in currencies)
                        flow.AddRange(ERPHelper.GetCurrencyFlow(config, fkEvidenceNumbers, yearId, account, currency, config.StorageStartDate, dateTo, out _));
            };
            worker.RunWorkerCompleted += (s, e) =>
            {
                ShowLoadingPanel = false;
                if (e.Error != null)
                {
                    showMessage.ShowError(e.Error.Message, this);
                    return;
                }

                CurrencyFlow.Clear();
                foreach (var item in flow)
                    CurrencyFlow.Add(item);
                OnPropertyChanged(nameof(IsExportEnabled));
                // A change in CurrencyFlow.Count is not signalled to the command on its own, so
                // its enabled state is refreshed here.
                CalculationCommand.RaiseCanExecuteChanged();
            };

            ShowLoadingPanel = true;
            worker.RunWorkerAsync();
        }

        /// <summary>Asks for the date up to which releases are corrected and posts their differences.</summary>
        private void Calculate()
        {
            var config = ds.StorageConfig;
            // All three settings are needed to build the entries, so if any of them is missing
            // only a warning is shown and nothing is posted.
            if (config.CorrectionDocumentType == null || config.RateDifferenceDebitAccount == null || config.RateDifferenceCreditAccount == null)
            {
                showMessage.ShowWarning("Uzupełnij w ustawieniach magazynu walut konta różnic kursowych i typ dokumentu korekty.", this);
                return;
            }

            var yearInfo = DbHelper.GetYearInfo(dateProvider.GetCurrentYearId());
            // The dialog limits the date to the range from the storage start to the year end, and
            // it starts at the current posting date.
            var parameters = new RatesCorrectionParametersVM(ds, dateProvider, showMessage)
            {
                MinDate = config.StorageStartDate,
                MaxDate = yearInfo.End,
            };
            parameters.CalculationDateTo = dateProvider.GetCurrentPostingDate();
            shellNavigator.ShowDialog(new RatesCorrectionParametersView(parameters), "Magazyn walut - korekta różnic kursowych", WindowLayoutType.DialogChildWindow);
            // DialogResult is a nullable bool, so both false and null count as a cancel.
            if (parameters.DialogResult != true)
                return;

            // The records come from the flow loaded by the last Refresh, not from a new query, so
            // rows posted since that refresh are not taken into account.
            var records = CorrectionRecords(parameters.CalculationDateTo);
            if (records.Count == 0)
            {
                showMessage.ShowMessage("Brak różnic kursowych do skorygowania.", this);
                return;
            }

            DateTime date = parameters.CalculationDateTo;
            // Only PostDate uses the current posting date; the period, document and operation
            // dates all take the chosen correction date.
            var document = new DocumentDTO
            {
                Type = config.CorrectionDocumentType.DocumentShortcut,
                Name = "Korekta różnic kursowych",
                Content = "Korekta różnic kursowych magazynu walut",
                YearId = dateProvider.GetCurrentYearId(),
                PostDate = dateProvider.GetCurrentPostingDate(),
                PeriodDate = date,
                DocumentDate = date,
                OperationDate = date,
                Records = records,
            };

            try
            {
                // The document is inserted only when preparing it reports no errors; otherwise the
                // prepared documents are released and the preparation errors are shown.
                var errors = documentService.PrepareDocuments(document);
                if (errors.Errors.Count == 0)
                    errors = documentService.InsertDocuments(document);
                else
                    documentService.ReleaseDocuments();

                // Errors are shown one per line; on success, the identifiers the service assigned
                // to the document are listed.
                if (errors.Errors.Count > 0)
                    showMessage.ShowError(string.Join("\n", errors.Errors), this);
                else
                    showMessage.ShowMessage("Zaksięgowano do bufora: " + string.Join(", ", document.Identifiers.Values), this);
            }
            finally
            {
                // The posting date is restored even when preparing or inserting throws; an
                // exception still propagates, and the Refresh below is then skipped.
                documentService.RestorePostingDate();
            }

            // The reload runs after any posting attempt that did not throw, so entries that were
            // inserted mark their releases as corrected before the next calculation.
            Refresh();
        }

        /// <summary>
        /// One debit/credit pair for each release up to the date whose difference is not corrected yet
        /// (the flow puts a correction row right after a corrected release).
        /// </summary>
        private List<RecordDTO> CorrectionRecords(DateTime dateTo)
        {
            var config = ds.StorageConfig;
            var records = new List<RecordDTO>();
            // Both entries of a pair share one order number, which rises by one per release; for
            // example, three releases to correct give six records with orders 1 to 3.
            int order = 0;
            foreach (var flowItem in CurrencyFlow)
            {
                for (int i = 0; i < flowItem.Releases.Count; i++)
                {
                    var release = flowItem.Releases[i];
                    // The difference is rounded to two decimals with the default to-even rounding,
                    // so -12.345 becomes -12.34 and 0.004 becomes 0, which is skipped; a release
                    // without a correction counts as 0.
                    decimal value = Math.Round(release.Correction?.CorrectionValue ?? 0, 2);
                    // A release counts as corrected when the next release is a correction row; the
                    // last release of a lot is never counted as corrected.
                    bool corrected = i + 1 < flowItem.Releases.Count && flowItem.Releases[i + 1].Type == BatchType.Correction;
                    if (release.Type == BatchType.Correction || value == 0 || corrected || release.Date > dateTo)
                        continue;

                    // A positive difference adds to the release on its own side; a negative one takes
                    // from it on the other side. The rate-difference entry takes the opposite side.
                    AccountSide storageSide = value > 0 ? release.BatchSide : Opposite(release.BatchSide);
                    // For example, a Credit release with a difference of -5.20 books the storage
                    // account on Debit and the credit rate-difference account on Credit, each for
                    // 5.20.
                    AccountSide differenceSide = Opposite(storageSide);
                    order++;
                    records.Add(new RecordDTO
                    {
                        Order = order,
                        Side = storageSide,
                        Account = flowItem.Account.Account,
                        Value = Math.Abs(value),
                        Description = $"rc__{flowItem.Currency}_{flowItem.Account.Account}_{release.RecordId}-{release.DivisionId}",
                    });
                    // The rate-difference account is chosen by the side of this entry: the debit
                    // account for a Debit entry and the credit account for a Credit entry.
                    records.Add(new RecordDTO
                    {
                        Order = order,
                        Side = differenceSide,
                        Account = differenceSide == AccountSide.Debit ? config.RateDifferenceDebitAccount.Account : config.RateDifferenceCreditAccount.Account,
                        Value = Math.Abs(value),
                        Description = $"Różnica kursowa {flowItem.Currency} {release.DocumentName}",
                    });
                }
            }

            return records;
        }

        /// <summary>
        /// Any side other than Debit maps to Debit.
        /// </summary>
        private static AccountSide Opposite(AccountSide side) => side == AccountSide.Debit ? AccountSide.Credit : AccountSide.Debit;
    }
}
