/*
 * Edits and saves the per-year configuration of a currency storage ledger. The configuration
 * covers a start date, two editable account lists, two rate-difference accounts, two document
 * types and a reference rate type. GetConfig loads a ConfigModel into bindable properties and
 * collections; the grids, account pickers and commands then edit them. Every edit raises IsDirty
 * through property, item and collection change handlers. ValidateForm checks the data and sets
 * IsFormDataValid. SaveConfig waits in a BackgroundWorker until any running validation ends, then
 * writes everything as elements of the "Magazyn walut" dictionary, keyed by shortcut prefix and
 * the "Id roku" attribute, and reloads the stored configuration into the shared data source.
 */
using DevExpress.Xpf.Grid;
using Prism.Commands;
using PrilaDex.Common.Interfaces;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.CurrencyStorageModule.Enums;
using PrilaDex.FK.Api.CurrencyStorageModule.Helpers;
using PrilaDex.FK.Api.CurrencyStorageModule.Model;
using PrilaDex.FK.Api.CurrencyStorageModule.Services;
using PrilaDex.FK.Api.CurrencyStorageModule.View;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.FK.Api.Interfaces.DTO;
using PrilaDex.FK.Api.ViewLayer.Interfaces.Services;
using PrilaDex.Navigation.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using Symfonia.Common.Defs;
using Symfonia.Common.StructTree.Struct;
using static Symfonia.Common.StructTree.Struct.FDicts;

namespace PrilaDex.FK.Api.CurrencyStorageModule.ViewModel
{
    /// <summary>
    /// View model of the currency storage settings dialog; setting DialogResult to true or false is
    /// how it tells the view to close, and the constructor leaves it loaded with the current year's
    /// configuration.
    /// </summary>
    public class ConfigurationVM : BasePropertyChanged
    {
        private bool? dialogResult;
        private bool isFormDataValid;
        private DateTime storageStartDate;
        private string storageStartDateErrorText;
        private string rateDifferenceDebitAccount;
        private string rateDifferenceCreditAccount;
        private StorageAccountModel selectedStorageAccount;
        private AccountModel selectedTransferOppositeAccount;
        private DocumentDefinitionDTO selectedTransferSettleDocumentType;
        private DocumentDefinitionDTO selectedCorrectionDocumentType;
        private ReferenceRateType selectedReferenceRateType;

        private readonly IDateProvider _dateProvider;
        private readonly IITGService _itgService;
        private readonly IFkNavigator _fkNavigator;
        private readonly IShellNavigator2 _shellNavigator;
        private readonly PrilaDex.Common.Metadata.API.Services.IServiceFactory _serviceFactory;

        private readonly CurrencyStorageDS _data;
        private readonly FElementsService _es;
        private readonly YearInfoModel _currentYearInfo;
        /// <summary>
        /// Message service used for every question, warning and error shown by this view model;
        /// unlike the other services it is internal and not readonly.
        /// </summary>
        internal IShowMessage _showMessage;

        public bool? DialogResult { get { return dialogResult; } set { if (value != dialogResult) { dialogResult = value; OnPropertyChanged(nameof(DialogResult)); } } }

        public bool IsFormDataValid { get { return isFormDataValid; } set { if (value != isFormDataValid) { isFormDataValid = value; OnPropertyChanged(nameof(IsFormDataValid)); } } }

        /// <summary>
        /// Bounds for the start date picker, taken from the current accounting year; both are null
        /// while no year info is loaded.
        /// </summary>
        public DateTime? MinStartDate { get { return _currentYearInfo?.Begin; } }

        public DateTime? MaxStartDate { get { return _currentYearInfo?.End; } }

        public DateTime StorageStartDate { get { return storageStartDate; } set { if (value != storageStartDate) { storageStartDate = value; OnPropertyChanged(nameof(StorageStartDate)); } } }

        public string StorageStartDateErrorText { get { return storageStartDateErrorText; } set { if (value != storageStartDateErrorText) { storageStartDateErrorText = value; OnPropertyChanged(nameof(StorageStartDateErrorText)); } } }

        public string RateDifferenceDebitAccount { get { return rateDifferenceDebitAccount; } set { if (value != rateDifferenceDebitAccount) { rateDifferenceDebitAccount = value; OnPropertyChanged(nameof(RateDifferenceDebitAccount)); } } }

        public string RateDifferenceCreditAccount { get { return rateDifferenceCreditAccount; } set { if (value != rateDifferenceCreditAccount) { rateDifferenceCreditAccount = value; OnPropertyChanged(nameof(RateDifferenceCreditAccount)); } } }

        public StorageAccountModel SelectedStorageAccount { get { return selectedStorageAccount; } set { if (value != selectedStorageAccount) { selectedStorageAccount = value; OnPropertyChanged(nameof(SelectedStorageAccount)); } } }

        public AccountModel SelectedTransferOppositeAccount { get { return selectedTransferOppositeAccount; } set { if (value != selectedTransferOppositeAccount) { selectedTransferOppositeAccount = value; OnPropertyChanged(nameof(SelectedTransferOppositeAccount)); } } }

        public DocumentDefinitionDTO SelectedTransferSettleDocumentType { get { return selectedTransferSettleDocumentType; } set { if (value != selectedTransferSettleDocumentType) { selectedTransferSettleDocumentType = value; OnPropertyChanged(nameof(SelectedTransferSettleDocumentType)); } } }

        public DocumentDefinitionDTO SelectedCorrectionDocumentType { get { return selectedCorrectionDocumentType; } set { if (value != selectedCorrectionDocumentType) { selectedCorrectionDocumentType = value; OnPropertyChanged(nameof(SelectedCorrectionDocumentType)); } } }

        public ReferenceRateType SelectedReferenceRateType { get { return selectedReferenceRateType; } set { if (value != selectedReferenceRateType) { selectedReferenceRateType = value; OnPropertyChanged(nameof(SelectedReferenceRateType)); } } }



        /// <summary>
        /// Set by the collection, item and property change handlers and by OnPropertyChanged, and
        /// cleared only by GetConfig and a finished save; Cancel and ShowBO use it to decide
        /// whether to ask about saving.
        /// </summary>
        public bool IsDirty { get; set; }

        public ObservableCollection<StorageAccountModel> StorageAccounts { get; set; }

        public ObservableCollection<AccountModel> TransferOppositeAccounts { get; set; }

        public List<DocumentDefinitionDTO> TransferSettleDocumentTypes { get; set; }

        public List<DocumentDefinitionDTO> CorrectionDocumentTypes { get; set; }

        public DelegateCommand OKCommand { get; set; }

        public DelegateCommand CancelCommand { get; set; }

        public DelegateCommand<object> ChooseStorageAccountCommand { get; set; }

        public DelegateCommand<object> RemoveStorageAccountCommand { get; set; }

        public DelegateCommand ShowBOCommand { get; set; }

        public DelegateCommand<object> ChooseTransferOppositeAccountCommand { get; set; }

        public DelegateCommand<object> RemoveTransferOppositeAccountCommand { get; set; }

        public DelegateCommand<object> ChooseRateDifferenceAccountCommand { get; set; }

        public DelegateCommand ChangeCorrectAccountBalanceSideCommand { get; set; }

        public DelegateCommand<object> SelectReferenceRateTypeCommand { get; set; }



        /// <summary>
        /// Raised by ValidateForm for the length of a validation run; SaveConfig's worker polls it
        /// every 200 ms so the save does not read IsFormDataValid in the middle of a check.
        /// </summary>
        private bool validationInProgress = false;

        /// <summary>
        /// Order matters here: the document type lists and year info must exist before GetConfig,
        /// because GetConfig matches document types against the lists and reads _currentYearInfo.
        /// </summary>
        public ConfigurationVM(

            CurrencyStorageDS data,
            FElementsService es,
            IDateProvider dateProvider,
            IITGService itgService,
            IShellNavigator2 shellNavigator,
            PrilaDex.Common.Metadata.API.Services.IServiceFactory serviceFactory,
            IShowMessage showMessage,
            IFkNavigator fkNavigator)
        {
            _data = data;
            _es = es;
            _dateProvider = dateProvider;
            _itgService = itgService;
            _serviceFactory = serviceFactory;
            _shellNavigator = shellNavigator;
            _showMessage = showMessage;
            _fkNavigator = fkNavigator;

            // Detaches the collection handlers and saves with the default closeWindow = true, so a
            // successful save sets DialogResult to true; SaveConfig uses the IsFormDataValid value
            // that is current when its worker ends.
            OKCommand = new DelegateCommand(() =>
            {
                StorageAccounts.CollectionChanged -= StorageAccounts_CollectionChanged;
                TransferOppositeAccounts.CollectionChanged -= TransferOppositeAccounts_CollectionChanged;
                SaveConfig();
            });

            // Closes the dialog with DialogResult false, first offering to save pending changes.
            CancelCommand = new DelegateCommand(() =>
            {
                StorageAccounts.CollectionChanged -= StorageAccounts_CollectionChanged;
                TransferOppositeAccounts.CollectionChanged -= TransferOppositeAccounts_CollectionChanged;

                if (IsDirty)
                {
                    // Answering No skips saving and falls through to close the dialog; only Yes
                    // leads to validation and saving.
                    if (_showMessage.ShowQuestion("Dane zostały zmodyfikowane. Czy zapisać zmiany?", this) == MessageResult.Yes)
                    {
                        // Validation runs with showErrors true, so an invalid form shows its
                        // errors and the early return keeps the dialog open for correction.
                        ValidateForm(true);
                        if (IsFormDataValid)
                        {
                            // The save is started with closeWindow false, because the dialog is
                            // closed below with DialogResult false rather than true.
                            SaveConfig(false);
                        }
                        else
                        {
                            return;
                        }

                    }
                }
                DialogResult = false;
            });

            ChooseStorageAccountCommand = new DelegateCommand<object>(ChooseStorageAccount);
            RemoveStorageAccountCommand = new DelegateCommand<object>(RemoveStorageAccount);
            ShowBOCommand = new DelegateCommand(ShowBO);

            ChooseTransferOppositeAccountCommand = new DelegateCommand<object>(ChooseTransferOppositeAccount);
            RemoveTransferOppositeAccountCommand = new DelegateCommand<object>(RemoveTransferOppositeAccount);

            ChooseRateDifferenceAccountCommand = new DelegateCommand<object>(ChooseRateDifferenceAccount);
            ChangeCorrectAccountBalanceSideCommand = new DelegateCommand(ChangeCorrectAccountBalanceSide);

            SelectReferenceRateTypeCommand = new DelegateCommand<object>(SelectReferenceRateType);

            // The collections are created before GetConfig so it can fill them; they are replaced
            // by no later code in this class, so the view binds to these instances.
            StorageAccounts = new ObservableCollection<StorageAccountModel>();
            TransferOppositeAccounts = new ObservableCollection<AccountModel>();

            // Both lists come from the same call for the current year, but each is a separate
            // list, so each combo box gets its own items.
            TransferSettleDocumentTypes = data.GetActiveSimpleDocumentTypes(_dateProvider.GetCurrentYearId());
            CorrectionDocumentTypes = data.GetActiveSimpleDocumentTypes(_dateProvider.GetCurrentYearId());

            IsFormDataValid = true;
            // Year info is read once and drives the date limits, element naming and the year
            // filter used when saving.
            _currentYearInfo = DbHelper.GetYearInfo(_dateProvider.GetCurrentYearId());

            // The collection handlers are attached only after this load, so filling the lists
            // raises no duplicate warnings through them; loading still sets IsDirty through
            // OnPropertyChanged, which GetConfig resets itself.
            GetConfig();

            StorageAccounts.CollectionChanged += StorageAccounts_CollectionChanged;
            TransferOppositeAccounts.CollectionChanged += TransferOppositeAccounts_CollectionChanged;
        }

        /// <summary>
        /// Sets the reference rate type from a command parameter given as an enum member name or
        /// its numeric text.
        /// </summary>
        private void SelectReferenceRateType(object obj)
        {
            // Enum.Parse throws for text that names no ReferenceRateType member, so the view must
            // pass only valid names or numbers.
            SelectedReferenceRateType = (ReferenceRateType)Enum.Parse(typeof(ReferenceRateType), obj.ToString());
        }

        /// <summary>
        /// Steps the selected storage account through the correct balance sides in the cycle Debit,
        /// Credit, Both, Debit; with no row selected nothing happens.
        /// </summary>
        private void ChangeCorrectAccountBalanceSide()
        {
            if (SelectedStorageAccount != null)
            {
                // Any value other than Debit or Credit, Both included, maps to Debit, which closes
                // the cycle.
                SelectedStorageAccount.CorrectBalanceSide = SelectedStorageAccount.CorrectBalanceSide switch
                {
                    CorrectBalanceSide.Debit => CorrectBalanceSide.Credit,
                    CorrectBalanceSide.Credit => CorrectBalanceSide.Both,
                    _ => CorrectBalanceSide.Debit,
                };
            }
        }

        /// <summary>
        /// Marks the form dirty on any change to the storage account list and, for added rows,
        /// warns about accounts already present among the transfer opposite accounts.
        /// </summary>
        private void StorageAccounts_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            IsDirty = true;

            // Only additions are checked; removals and resets only mark the form dirty.
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                List<string> accountsDuplicates = new List<string>();

                foreach (var item in e.NewItems)
                {
                    AccountModel acc = item as AccountModel;
                    // Rows with an empty account are skipped, so adding the blank new row never
                    // warns; the duplicate is only reported and still stays in both lists.
                    if (!string.IsNullOrEmpty(acc.Account) && TransferOppositeAccounts.FirstOrDefault(x => x.Account == acc.Account) != null) accountsDuplicates.Add(acc.Account);
                }

                if (accountsDuplicates.Count > 0)
                {
                    _showMessage.ShowWarning($"Konta występują na obu listach: {string.Join(", ", accountsDuplicates)}");
                }
            }
        }

        /// <summary>
        /// Mirror of StorageAccounts_CollectionChanged for the transfer opposite account list,
        /// checking added rows against the storage accounts.
        /// </summary>
        private void TransferOppositeAccounts_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            IsDirty = true;

            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                List<string> accountsDuplicates = new List<string>();

                foreach (var item in e.NewItems)
                {
                    AccountModel acc = item as AccountModel;
                    if (!string.IsNullOrEmpty(acc.Account) && StorageAccounts.FirstOrDefault(x => x.Account == acc.Account) != null) accountsDuplicates.Add(acc.Account);
                }

                if (accountsDuplicates.Count > 0)
                {
                    _showMessage.ShowWarning($"Konta występują na obu listach: {string.Join(", ", accountsDuplicates)}");
                }
            }
        }

        /// <summary>
        /// Attached to every storage account row; any property change marks the form dirty, and a
        /// change of Account warns when the new value is also a transfer opposite account.
        /// </summary>
        private void StorageAccount_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            IsDirty = true;

            if (e.PropertyName == nameof(AccountModel.Account))
            {
                AccountModel acc = sender as AccountModel;
                if (!string.IsNullOrEmpty(acc.Account) && TransferOppositeAccounts.FirstOrDefault(x => x.Account == acc.Account) != null)
                {
                    _showMessage.ShowWarning($"Konta występują na obu listach: {acc.Account}");
                }
            }
        }

        /// <summary>
        /// Mirror of StorageAccount_PropertyChanged for transfer opposite account rows, checking a
        /// new account against the storage account list.
        /// </summary>
        private void TransferOppositeAccount_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            IsDirty = true;

            if (e.PropertyName == nameof(AccountModel.Account))
            {
                AccountModel acc = sender as AccountModel;
                if (!string.IsNullOrEmpty(acc.Account) && StorageAccounts.FirstOrDefault(x => x.Account == acc.Account) != null)
                {
                    _showMessage.ShowWarning($"Konta występują na obu listach: {acc.Account}");
                }
            }
        }

        /// <summary>
        /// Opens the opening balance (BO) editor for the selected storage account; the account must
        /// already be stored, so a row with ElementId 0 is refused.
        /// </summary>
        private void ShowBO()
        {
            if (SelectedStorageAccount.ElementId == 0)
            {
                _showMessage.ShowError("Konto musi byc zapisane, żeby można było skonfigurować BO");
            }
            else
            {
                // Pending changes must be saved first: answering No, or an invalid form, returns
                // without opening the editor.
                if (IsDirty)
                {
                    if (_showMessage.ShowQuestion("Dane muszą być zapisane przed skonfigurowaniem BO. Wybierz Tak, aby zapisać.", this) == MessageResult.Yes)
                    {
                        ValidateForm(true);
                        if (IsFormDataValid)
                        {
                            // Saves without closing the dialog, so the BO editor can open over it.
                            SaveConfig(false);
                        }
                        else
                        {
                            return;
                        }
                    }
                    else
                    {
                        return;
                    }
                }

                // The view is built lazily in the factory callback, so the BO data below is read
                // when the shell actually creates the view.
                _shellNavigator.ShowViewAsync<BOInfoView>(() =>
                {
                    BOInfoView view = _serviceFactory.Resolve<BOInfoView>();

                    // Reloads the stored configuration and replaces the selected row's BO list
                    // with copies of the stored entries for the same account; First requires a
                    // stored entry with that account and throws when there is none.
                    ConfigModel cfg = ERPHelper.GetWarehouseStorageConfig(_currentYearInfo.Id);
                    SelectedStorageAccount.BO.Clear();
                    foreach (var bo in cfg.StorageAccounts.First(x => x.Account == SelectedStorageAccount.Account).BO)
                    {
                        SelectedStorageAccount.BO.Add(new BODataModel { Currency = bo.Currency, BOValue = bo.BOValue });
                    }

                    // The editor gets the same row object as the grid, so BO edits made there land
                    // directly in this view model's StorageAccounts.
                    view.VM.Account = SelectedStorageAccount;

                    return view;
                }, new FkOpenViewParams { Title = $"Magazyn walut - bilans otwarcia - konto {SelectedStorageAccount.Account}", Size = new System.Windows.Size(400,500) });
            }
        }

        /// <summary>
        /// Picks a rate-difference account from the chart of accounts; a parameter of 0 targets the
        /// debit (WN) account and any other integer the credit (MA) account.
        /// </summary>
        private void ChooseRateDifferenceAccount(object o)
        {
            // Convert.ToInt32 accepts the command parameter as a number or numeric string, for
            // example "1", which selects the credit account.
            int accountType = Convert.ToInt32(o);
            string account = accountType == 0 ? RateDifferenceDebitAccount : RateDifferenceCreditAccount;

            // The current value is passed as the picker's starting account; the picker's cancel
            // callback does nothing, leaving both properties untouched.
            _fkNavigator.ChooseAccountFromPlan(null, account,
                (int i, string s) =>
                {
                    // An account that fails the rate-difference check is reported and not
                    // assigned, so the previous value stays.
                    if (!IsRateDifferenceAccountValid(s))
                    {
                        string message = $"Konto {s} jest nieprawidłowe.\nKonto musi być wynikowe, na ostatnim poziomie analityki.";
                        _showMessage.ShowError(message);
                    }
                    else
                    {
                        if (accountType == 0)
                        {
                            RateDifferenceDebitAccount = s;
                        }
                        else
                        {
                            RateDifferenceCreditAccount = s;
                        }
                    }
                }
            , () => { }
            );
        }

        /// <summary>
        /// Appends a fresh blank row to the transfer opposite account list and makes it the only
        /// row there flagged IsNew.
        /// </summary>
        internal void AddNewTransferOppositeAccount()
        {
            // Earlier blank rows lose their IsNew flag so that only the trailing row triggers
            // another append when it gets an account.
            foreach (var rec in TransferOppositeAccounts.Where(x => x.IsNew))
            {
                rec.IsNew = false;
            }

            TransferOppositeAccounts.Add(new AccountModel { IsNew = true });

            // The new row needs the same PropertyChanged handler as loaded rows so its edits also
            // mark the form dirty and are checked for cross-list duplicates.
            TransferOppositeAccounts.Last().PropertyChanged += TransferOppositeAccount_PropertyChanged;
        }

        /// <summary>
        /// Storage account counterpart of AddNewTransferOppositeAccount: clears IsNew on existing
        /// rows, appends a blank IsNew row and hooks its PropertyChanged.
        /// </summary>
        internal void AddNewStorageAccount()
        {
            foreach (var rec in StorageAccounts.Where(x => x.IsNew))
            {
                rec.IsNew = false;
            }

            StorageAccounts.Add(new StorageAccountModel { IsNew = true });

            StorageAccounts.Last().PropertyChanged += StorageAccount_PropertyChanged;
        }

        /// <summary>
        /// Picks a storage account for the grid row being edited; the command parameter is the
        /// GridControl.
        /// </summary>
        private void ChooseStorageAccount(object o)
        {
            GridControl gc = o as GridControl;
            string account = "";

            // If a cell editor is open with a value, that value seeds the picker; otherwise the
            // selected row's account does.
            if (gc.View.ActiveEditor != null && gc.View.ActiveEditor.EditValue != null)
            {
                account = gc.View.ActiveEditor.EditValue?.ToString();
            }
            else
            {
                account = SelectedStorageAccount.Account;
            }

            _fkNavigator.ChooseAccountFromPlan(null, account,
                (int i, string s) =>
                {
                    // The seed account is passed as currentAccount, so re-choosing the same
                    // account for its own row is allowed while an account used on any other row is
                    // rejected.
                    if (!IsStorageAccountValid(s, account))
                    {
                        string message = $"Konto {s} jest nieprawidłowe.\nKonto musi być walutowe, bilansowe, nierozrachunkowe, na ostatnim poziomie analityki. Może występować na liście tylko raz.";
                        _showMessage.ShowError(message);
                    }
                    else
                    {
                        // With an open editor the value goes through the editor and is committed,
                        // so the grid updates the row itself.
                        if (gc.View.ActiveEditor != null)
                        {
                            gc.View.ActiveEditor.EditValue = s;
                            gc.View.CommitEditing();
                        }
                        else
                        {
                            // Without an editor the row is set directly; filling the trailing
                            // IsNew row appends another blank row, so there is always an empty row
                            // for the next entry.
                            SelectedStorageAccount.Account = s;

                            if (SelectedStorageAccount.IsNew)
                            {
                                AddNewStorageAccount();
                            }
                        }
                    }
                }
            , () => { }
            );
        }

        /// <summary>
        /// Transfer opposite account counterpart of ChooseStorageAccount, with the same seeding
        /// from the open editor or selected row.
        /// </summary>
        private void ChooseTransferOppositeAccount(object o)
        {
            GridControl gc = o as GridControl;
            string account = "";

            if (gc.View.ActiveEditor != null && gc.View.ActiveEditor.EditValue != null)
            {
                account = gc.View.ActiveEditor.EditValue?.ToString();
            }
            else
            {
                account = SelectedTransferOppositeAccount.Account;
            }

            _fkNavigator.ChooseAccountFromPlan(null, account,
                (int i, string s) =>
                {
                    // Same duplicate rule as for storage accounts: the row's own current account
                    // may be chosen again, any account already on another row may not.
                    if (!IsTransferOppositeAccountValid(s, account))
                    {
                        string message = $"Konto {s} jest nieprawidłowe.\nKonto musi być walutowe, na ostatnim poziomie analityki. Może występować na liście tylko raz.";
                        _showMessage.ShowError(message);
                    }
                    else
                    {
                        if (gc.View.ActiveEditor != null)
                        {
                            gc.View.ActiveEditor.EditValue = s;
                            gc.View.CommitEditing();
                        }
                        else
                        {
                            // Setting the account raises the row's PropertyChanged, which marks
                            // the form dirty and warns if the account is also a storage account.
                            SelectedTransferOppositeAccount.Account = s;

                            if (SelectedTransferOppositeAccount.IsNew)
                            {
                                AddNewTransferOppositeAccount();
                            }
                        }
                    }
                }
            , () => { }
            );
        }

        /// <summary>
        /// Removes the given row; a null parameter is ignored, and the removal raises
        /// CollectionChanged, which marks the form dirty.
        /// </summary>
        private void RemoveStorageAccount(object o)
        {
            if (o != null)
            {
                StorageAccounts.Remove(o as StorageAccountModel);
            }
        }

        private void RemoveTransferOppositeAccount(object o)
        {
            if (o != null)
            {
                TransferOppositeAccounts.Remove(o as AccountModel);
            }
        }

        /// <summary>
        /// Records a page view in the telemetry service, resolved on each call, with the given
        /// title and an "Operation" property of "Save".
        /// </summary>
        private void SaveTelemetryTrack(string message)
        {
            ITelemetryService telemetryService = _serviceFactory.Resolve<ITelemetryService>();
            IDictionary<string, string> properties = new Dictionary<string, string>
            {
                { "Operation", "Save" }
            };
            telemetryService.TrackPageView(message, properties);
        }

        /// <summary>
        /// Writes the whole configuration to the "Magazyn walut" dictionary and refreshes
        /// _data.StorageConfig; closeWindow decides whether a successful save sets DialogResult to
        /// true.
        /// </summary>
        private void SaveConfig(bool closeWindow = true)
        {
            SaveTelemetryTrack("Magazyn Walut - ustawienia");

            // The worker only waits: its DoWork sleeps in 200 ms steps until validationInProgress
            // is false, and the actual saving runs in RunWorkerCompleted.
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += (s, e) =>
            {
                do
                {
                    Thread.Sleep(200);
                }
                while (validationInProgress);
            };

            // RunWorkerCompleted runs on the thread that called RunWorkerAsync when that thread
            // has a synchronization context, as a WPF UI thread does, so the dictionary writes and
            // messages below happen there.
            bw.RunWorkerCompleted += (s, e) =>
            {
                // With invalid form data nothing is written and the dialog stays open; callers
                // that want errors shown validate first.
                if (IsFormDataValid)
                {
                    IResult cr = GetDictByShortcut("Magazyn walut", out IDict dict);
                    if (!cr.Success)
                    {
                        string[] msg = cr.GetUsersInfos(". ");
                        _showMessage.ShowError("Błąd ładowania słownika Magazyn walut" + msg.FirstOrDefault(x => !string.IsNullOrEmpty(x)));
                    }
                    else
                    {
                        // The element-service handlers are detached while this method writes, so
                        // its own dictionary and element saves do not raise them; the finally
                        // block reattaches them on every exit.
                        FElements.ElementChanging -= _es.FElements_ElementChanging;
                        FDicts.DictionaryChanging -= _es.FDicts_DictionaryChanging;

                        try
                        {
                            // The reference rate type is stored as its integer value in a
                            // dictionary-level attribute, and the dictionary is saved before any
                            // element.
                            dict.ExtendedAttributes.First(x => x.Name == "Typ kursu referencyjnego").Value = (int)SelectedReferenceRateType;
                            cr = SaveDict(dict);

                            if (!cr.Success)
                            {
                                string[] msg = cr.GetUsersInfos(". ");
                                _showMessage.ShowError("Błąd zapisywania konfiguracji do słownika Magazyn walut" + msg.FirstOrDefault(x => !string.IsNullOrEmpty(x)));
                                // A return inside the try still runs the finally block, but it
                                // skips the reload and IsDirty reset below, so a failed save
                                // leaves the form dirty and the dialog open.
                                return;
                            }

                            IElement cbYearStart = null;
                            IElement dsCorrTypeYear = null;
                            IElement doTransferTypeYear = null;
                            IElement idTransferAccount = null;
                            IElement esRateAccount = null;
                            IElement evRateAccount = null;
                            List<IElement> storageAccountsToRemove = new List<IElement>();

                            // Rows with an empty account, such as the trailing blank row, are
                            // never saved.
                            IEnumerable<StorageAccountModel> storageAccountsToSave = StorageAccounts.Where(x => !string.IsNullOrEmpty(x.Account));
                            FElements.GetElements(dict.Id, out var elements);
                            List<IIdentifier> savedStorageAccounts = new List<IIdentifier>();
                            // Elements are tied to a year by comparing their "Id roku" attribute,
                            // as text, with this value; elements of other years are left alone.
                            string yearId = _currentYearInfo.Id.ToString();

                            // One pass sorts the current year's elements by shortcut prefix:
                            // single settings keep the last match, while storage and transfer
                            // opposite account elements are collected for removal.
                            foreach (CElement element in elements)
                            {
                                if (element.Shortcut.StartsWith("Data rozpoczęcia") && element.ExtendedAttributes.First(x => x.Name == "Id roku").Value.ToString() == yearId) cbYearStart = element as IElement;
                                if (element.Shortcut.StartsWith("Typ korekty") && element.ExtendedAttributes.First(x => x.Name == "Id roku").Value.ToString() == yearId) dsCorrTypeYear = element as IElement;
                                if (element.Shortcut.StartsWith("Typ rozliczania transferu") && element.ExtendedAttributes.First(x => x.Name == "Id roku").Value.ToString() == yearId) doTransferTypeYear = element as IElement;
                                if (element.Shortcut.StartsWith("Konto środków pieniężnych w drodze") && element.ExtendedAttributes.First(x => x.Name == "Id roku").Value.ToString() == yearId) storageAccountsToRemove.Add(element as IElement);
                                if (element.Shortcut.StartsWith("Konto różnic kursowych WN") && element.ExtendedAttributes.First(x => x.Name == "Id roku").Value.ToString() == yearId) esRateAccount = element as IElement;
                                if (element.Shortcut.StartsWith("Konto różnic kursowych MA") && element.ExtendedAttributes.First(x => x.Name == "Id roku").Value.ToString() == yearId) evRateAccount = element as IElement;
                                // Only storage account element ids are collected here; the
                                // elements are fetched and removed in the next loop.
                                if (element.Shortcut.StartsWith("Konto magazynu") && element.ExtendedAttributes.First(x => x.Name == "Id roku").Value.ToString() == yearId)
                                {
                                    savedStorageAccounts.Add(element.Id);
                                }
                            }

                            // All stored storage account elements of this year are removed before
                            // the list is written again, so rows deleted in the grid disappear
                            // from the dictionary.
                            foreach (var storageAccountTr in savedStorageAccounts)
                            {
                                FElements.GetElement(storageAccountTr, out var storageAccount);
                                storageAccount.Remove();
                            }

                            foreach (var storageAccountToSave in storageAccountsToSave)
                            {
                                IElement originalStorageAccount = null;
                                // Rows with a positive ElementId are looked up by their stored id
                                // and Guid; when no element comes back, a new one is created in
                                // the dictionary.
                                if (storageAccountToSave.ElementId > 0)
                                {
                                    CIdentifier identifier = new CIdentifier(storageAccountToSave.ElementId, new Guid(storageAccountToSave.Guid));
                                    FElements.GetElement(identifier, out originalStorageAccount);
                                }
                                if (originalStorageAccount == null)
                                {
                                    FElements.NewElement(dict.Id, out originalStorageAccount);
                                }

                                // The element is written only when its Title differs from the
                                // row's account text.
                                if (originalStorageAccount.Title != storageAccountToSave.Account)
                                {
                                    // Shortcut uses the year id and Title the year name, for
                                    // example "Konto magazynu 5/{account}" for year id 5.
                                    originalStorageAccount.Shortcut = $"Konto magazynu {yearId}/{storageAccountToSave.Account}";
                                    originalStorageAccount.Title = $"Konto magazynu {_currentYearInfo.Name} {storageAccountToSave.Account}";
                                    originalStorageAccount.ExtendedAttributes.First(x => x.Name == "Id roku").Value = yearId;
                                    originalStorageAccount.ExtendedAttributes.First(x => x.Name == "Wartość").Value = storageAccountToSave.Account;
                                    // BO entries stored in the last loaded configuration for the
                                    // same account take precedence over the row's own BO list.
                                    List<BODataModel> boData = _data.StorageConfig.StorageAccounts.FirstOrDefault(x => x.Account == storageAccountToSave.Account)?.BO;
                                    string boConfig = boData != null ? ERPHelper.GetBOConfigString(boData) : ERPHelper.GetBOConfigString(storageAccountToSave.BO);
                                    originalStorageAccount.ExtendedAttributes.First(x => x.Name == "BO").Value = boConfig;
                                    originalStorageAccount.ExtendedAttributes.First(x => x.Name == "Poprawna strona").Value = storageAccountToSave.CorrectBalanceSide.ToString();

                                    cr = originalStorageAccount.Save();

                                    if (!cr.Success)
                                    {
                                        string[] msg = cr.GetUsersInfos(". ");
                                        _showMessage.ShowError($"Błąd zapisywania konta {storageAccountToSave.Account} do słownika" + msg.FirstOrDefault(x => !string.IsNullOrEmpty(x)));
                                        return;
                                    }

                                    // The row takes the id and Guid of the saved element, so later
                                    // lookups in this session find it.
                                    storageAccountToSave.ElementId = originalStorageAccount.Id.IntId;
                                    storageAccountToSave.Guid = originalStorageAccount.Id.GuidId.ToString();
                                }
                            }

                            // Each single-valued setting follows the same pattern: create the
                            // element if the year has none, then write and save only when the
                            // stored "Wartość" text differs.
                            if (cbYearStart == null)
                            {
                                FElements.NewElement(dict.Id, out cbYearStart);
                            }

                            var element1 = cbYearStart;

                            // The date is compared and stored as yyyy-MM-dd text, so only a change
                            // of the calendar day triggers a write.
                            if (element1.ExtendedAttributes.First(x => x.Name == "Wartość").Value.ToString() != StorageStartDate.ToString("yyyy-MM-dd"))
                            {
                                element1.Shortcut = element1.Title = $"Data rozpoczęcia {_currentYearInfo.Name}";
                                element1.ExtendedAttributes.First(x => x.Name == "Id roku").Value = yearId;
                                element1.ExtendedAttributes.First(x => x.Name == "Wartość").Value = StorageStartDate.ToString("yyyy-MM-dd");

                                cr = element1.Save();

                                if (!cr.Success)
                                {
                                    string[] msg = cr.GetUsersInfos(". ");
                                    _showMessage.ShowError("Błąd zapisywania daty rozpoczęcia magazynu walut do słownika" + msg.FirstOrDefault(x => !string.IsNullOrEmpty(x)));
                                    return;
                                }
                            }

                            //create transfer opposite accounts
                            IEnumerable<AccountModel> oppositeAccountsToSave = TransferOppositeAccounts.Where(x => !string.IsNullOrEmpty(x.Account));
                            // Transfer opposite account elements of this year are removed after
                            // the start date is saved and before the list is written again,
                            // mirroring the storage account handling.
                            foreach (var itemToRemove in storageAccountsToRemove)
                            {
                                FElements.GetElement(itemToRemove.Id, out var element);
                                element.Remove();
                            }

                            // Same lookup, create and save-when-title-differs steps as the storage
                            // account loop, without BO or balance side attributes.
                            foreach (var itemToSave in oppositeAccountsToSave)
                            {
                                IElement originalOppositeAccount = null;

                                if (itemToSave.ElementId > 0)
                                {
                                    CIdentifier identifier = new CIdentifier(itemToSave.ElementId, new Guid(itemToSave.Guid));
                                    FElements.GetElement(identifier, out originalOppositeAccount);
                                }
                                if (originalOppositeAccount == null)
                                {
                                    FElements.NewElement(dict.Id, out originalOppositeAccount);
                                }

                                if (originalOppositeAccount.Title != itemToSave.Account)
                                {
                                    originalOppositeAccount.Shortcut = $"Konto środków pieniężnych w drodze {yearId}/{itemToSave.Account}";
                                    originalOppositeAccount.Title = $"Konto środków pieniężnych w drodze {_currentYearInfo.Name} {itemToSave.Account}";
                                    originalOppositeAccount.ExtendedAttributes.First(x => x.Name == "Id roku").Value = yearId;
                                    originalOppositeAccount.ExtendedAttributes.First(x => x.Name == "Wartość").Value = itemToSave.Account;
                                    cr = originalOppositeAccount.Save();

                                    if (!cr.Success)
                                    {
                                        string[] msg = cr.GetUsersInfos(". ");
                                        _showMessage.ShowError($"Błąd zapisywania konta {itemToSave.Account} do słownika" + msg.FirstOrDefault(x => !string.IsNullOrEmpty(x)));
                                        return;
                                    }

                                    itemToSave.ElementId = originalOppositeAccount.Id.IntId;
                                    itemToSave.Guid = originalOppositeAccount.Id.GuidId.ToString();
                                }
                            }

                            // Correction document type: stored as the selected type's
                            // DocumentShortcut.
                            if (dsCorrTypeYear == null)
                            {
                                FElements.NewElement(dict.Id, out dsCorrTypeYear);
                            }

                            element1 = dsCorrTypeYear;

                            // SelectedCorrectionDocumentType is dereferenced here, so it must be
                            // set; ValidateForm reports an empty one.
                            if (element1.ExtendedAttributes.First(x => x.Name == "Wartość").Value.ToString() != SelectedCorrectionDocumentType.DocumentShortcut)
                            {
                                element1.Shortcut = element1.Title = $"Typ korekty {_currentYearInfo.Name}";
                                element1.ExtendedAttributes.First(x => x.Name == "Id roku").Value = yearId;
                                element1.ExtendedAttributes.First(x => x.Name == "Wartość").Value = SelectedCorrectionDocumentType.DocumentShortcut;

                                cr = element1.Save();

                                if (!cr.Success)
                                {
                                    string[] msg = cr.GetUsersInfos(". ");
                                    _showMessage.ShowError("Błąd zapisywania typu dokumentu korekty różnic kursowych do słownika" + msg.FirstOrDefault(x => !string.IsNullOrEmpty(x)));
                                    return;
                                }
                            }

                            if (doTransferTypeYear == null)
                            {
                                FElements.NewElement(dict.Id, out doTransferTypeYear);
                            }

                            element1 = doTransferTypeYear;

                            // Transfer settlement document type, saved the same way and also
                            // relying on a non-null selection.
                            if (element1.ExtendedAttributes.First(x => x.Name == "Wartość").Value.ToString() != SelectedTransferSettleDocumentType.DocumentShortcut)
                            {
                                element1.Shortcut = element1.Title = $"Typ rozliczania transferu {_currentYearInfo.Name}";
                                element1.ExtendedAttributes.First(x => x.Name == "Id roku").Value = yearId;
                                element1.ExtendedAttributes.First(x => x.Name == "Wartość").Value = SelectedTransferSettleDocumentType.DocumentShortcut;

                                cr = element1.Save();

                                if (!cr.Success)
                                {
                                    string[] msg = cr.GetUsersInfos(". ");
                                    _showMessage.ShowError("Błąd zapisywania typu dokumentu rozliczania transferów do słownika" + msg.FirstOrDefault(x => !string.IsNullOrEmpty(x)));
                                    return;
                                }
                            }

                            if (esRateAccount == null)
                            {
                                FElements.NewElement(dict.Id, out esRateAccount);
                            }

                            element1 = esRateAccount;

                            // Debit (WN) rate-difference account text, compared with the stored
                            // "Wartość" before writing.
                            if (element1.ExtendedAttributes.First(x => x.Name == "Wartość").Value.ToString() != RateDifferenceDebitAccount)
                            {
                                element1.Shortcut = element1.Title = $"Konto różnic kursowych WN {_currentYearInfo.Name}";
                                element1.ExtendedAttributes.First(x => x.Name == "Id roku").Value = yearId;
                                element1.ExtendedAttributes.First(x => x.Name == "Wartość").Value = RateDifferenceDebitAccount;

                                cr = element1.Save();

                                if (!cr.Success)
                                {
                                    string[] msg = cr.GetUsersInfos(". ");
                                    _showMessage.ShowError("Błąd zapisywania konta różnic kursowych WN do słownika" + msg.FirstOrDefault(x => !string.IsNullOrEmpty(x)));
                                    return;
                                }
                            }

                            if (evRateAccount == null)
                            {
                                FElements.NewElement(dict.Id, out evRateAccount);
                            }

                            element1 = evRateAccount;

                            // Credit (MA) rate-difference account, the last setting written.
                            if (element1.ExtendedAttributes.First(x => x.Name == "Wartość").Value.ToString() != RateDifferenceCreditAccount)
                            {
                                element1.Shortcut = element1.Title = $"Konto różnic kursowych MA {_currentYearInfo.Name}";
                                element1.ExtendedAttributes.First(x => x.Name == "Id roku").Value = yearId;
                                element1.ExtendedAttributes.First(x => x.Name == "Wartość").Value = RateDifferenceCreditAccount;

                                cr = element1.Save();

                                if (!cr.Success)
                                {
                                    string[] msg = cr.GetUsersInfos(". ");
                                    _showMessage.ShowError("Błąd zapisywania konta różnic kursowych MA do słownika" + msg.FirstOrDefault(x => !string.IsNullOrEmpty(x)));
                                    return;
                                }
                            }
                        }
                        finally
                        {
                            // Reattached in finally so the handlers are restored on success, on a
                            // failed save's return and on an exception.
                            FElements.ElementChanging += _es.FElements_ElementChanging;
                            FDicts.DictionaryChanging += _es.FDicts_DictionaryChanging;
                        }

                        // Reloads the configuration just written, so the BO lookup in later saves
                        // and other users of _data see the stored state.
                        _data.StorageConfig = ERPHelper.GetWarehouseStorageConfig(_currentYearInfo.Id);

                        IsDirty = false;

                        // After a successful save the form is clean; only the OK path closes the
                        // dialog with true.
                        if (closeWindow) DialogResult = true;
                    }
                }
            };

            // Starts the wait; SaveConfig returns at once and the save completes later, so callers
            // cannot rely on it being finished.
            bw.RunWorkerAsync();
        }

        /// <summary>
        /// Checks every part of the form, collects one message per problem, sets IsFormDataValid
        /// and shows the collected text only when showErrors is true.
        /// </summary>
        public void ValidateForm(bool showErrors = false)
        {
            StringBuilder sb = new StringBuilder();

            // Raised before the checks and cleared at the end, so a pending SaveConfig waits for
            // the result.
            validationInProgress = true;

            // The start date must lie within the current year's Begin and End, both inclusive.
            if (StorageStartDate < _currentYearInfo.Begin || StorageStartDate > _currentYearInfo.End)
            {
                sb.AppendLine($"Data początkowa musi mieścić się w zakresie roku obrachunkowego od {_currentYearInfo.Begin.ToString("yyyy-MM-dd")} do {_currentYearInfo.End.ToString("yyyy-MM-dd")}.\n");
            }

            // Blank rows are excluded from every storage account check.
            var storageAccounts = StorageAccounts.Where(x => !string.IsNullOrEmpty(x.Account));
            List<string> invalidAccounts = new List<string>();

            foreach (var rec in storageAccounts)
            {
                if (!_itgService.IsStorageAccountValid(rec.Account))
                {
                    invalidAccounts.Add(rec.Account);
                }
            }

            if (invalidAccounts.Count > 0)
            {
                string more = "";
                // At most five accounts are listed per message; for example 7 invalid accounts
                // show the first 5 followed by a line with "...".
                if (invalidAccounts.Count > 5)
                {
                    invalidAccounts = invalidAccounts.GetRange(0, 5);
                    more = "\n...";
                }
                string message = $"Nieprawidłowe konta magazyu walut:\n{string.Join(",\n", invalidAccounts)}{more}\n\n";
                message += "Konto musi być walutowe, bilansowe, nierozrachunkowe, na ostatnim poziomie analityki.\n";
                sb.AppendLine(message);
            }

            invalidAccounts.Clear();

            // Duplicates are accounts appearing on more than one non-blank row; each such account
            // is listed once.
            foreach (var g in storageAccounts.GroupBy(x => x.Account).Where(e => e.Count() > 1))
            {
                invalidAccounts.Add(g.Key);
            }

            if (invalidAccounts.Count > 0)
            {
                string more = "";
                if (invalidAccounts.Count > 5)
                {
                    invalidAccounts = invalidAccounts.GetRange(0, 5);
                    more = "\n...";
                }
                string message = $"Konta występujące wielokrotnie na liście:\n{string.Join(",\n", invalidAccounts)}{more}\n\n";
                sb.AppendLine(message);
            }

            // Transfer opposite accounts get the same validity and duplicate checks, with their
            // own validity rule and message.
            var oppositeAccounts = TransferOppositeAccounts.Where(x => !string.IsNullOrEmpty(x.Account));

            invalidAccounts = new List<string>();

            foreach (var rec in oppositeAccounts)
            {
                if (!_itgService.IsTransferOppositeAccountValid(rec.Account))
                {
                    invalidAccounts.Add(rec.Account);
                }
            }

            if (invalidAccounts.Count > 0)
            {
                string more = "";
                if (invalidAccounts.Count > 5)
                {
                    invalidAccounts = invalidAccounts.GetRange(0, 5);
                    more = "\n...";
                }
                string message = $"Nieprawidłowe konta przeciwstawne transferów:\n{string.Join(",\n", invalidAccounts)}{more}\n\n";
                message += "Konto musi być walutowe, na ostatnim poziomie analityki.\n";
                sb.AppendLine(message);
            }

            invalidAccounts.Clear();

            foreach (var g in oppositeAccounts.GroupBy(x => x.Account).Where(e => e.Count() > 1))
            {
                invalidAccounts.Add(g.Key);
            }

            if (invalidAccounts.Count > 0)
            {
                string more = "";
                if (invalidAccounts.Count > 5)
                {
                    invalidAccounts = invalidAccounts.GetRange(0, 5);
                    more = "\n...";
                }
                string message = $"Konta występujące wielokrotnie na liście:\n{string.Join(",\n", invalidAccounts)}{more}\n\n";
                sb.AppendLine(message);
            }

            // Both rate-difference accounts are always checked by the service, even when empty.
            if (!_itgService.IsRateDifferenceAccountValid(RateDifferenceDebitAccount))
            {
                sb.AppendLine($"Nieprawidłowe konto różnic kursowych WN {RateDifferenceDebitAccount}.\nKonto musi być wynikowe, na ostatnim poziomie analityki.\n");
            }

            if (!_itgService.IsRateDifferenceAccountValid(RateDifferenceCreditAccount))
            {
                sb.AppendLine($"Nieprawidłowe konto różnic kursowych MA {RateDifferenceCreditAccount}.\nKonto musi być wynikowe, na ostatnim poziomie analityki.\n");
            }

            if (SelectedCorrectionDocumentType == null)
            {
                sb.AppendLine($"Typ dokumentu korekty różnic kursowych nie może być pusty.");
            }

            if (SelectedTransferSettleDocumentType == null)
            {
                sb.AppendLine($"Typ dokumentu roliczającego transfery nie może być pusty.");
            }

            // Any collected text makes the form invalid; an empty builder is the only way to get
            // IsFormDataValid true.
            if (sb.Length > 0)
            {
                IsFormDataValid = false;
                if (showErrors) _showMessage.ShowError(sb.ToString());
            }
            else
            {
                IsFormDataValid = true;
            }

            validationInProgress = false;
        }

        /// <summary>
        /// Loads the current year's configuration into the properties and collections, with an
        /// offer to copy the previous year's setup when the current year has none.
        /// </summary>
        public void GetConfig()
        {
            bool leaveIsDirty = true;
            ConfigModel config = ERPHelper.GetWarehouseStorageConfig(_currentYearInfo.Id);

            // A missing correction document type is taken as "no configuration for this year"; the
            // previous year is the one whose id is one lower, checked only for ids above zero.
            if (config.CorrectionDocumentType == null && _currentYearInfo.Id > 0)
            {
                ConfigModel configLastYear = ERPHelper.GetWarehouseStorageConfig(_currentYearInfo.Id - 1);
                if (configLastYear.CorrectionDocumentType != null)
                {
                    if (_showMessage.ShowQuestion("Czy przepisać konfigurację z poprzedniego roku?", this) == MessageResult.Yes)
                    {
                        config = configLastYear;
                        // A copied configuration starts at the year's first day and its rows lose
                        // BO data and element identity and get the current year id, so saving
                        // creates new elements instead of changing the previous year's.
                        config.StorageStartDate = _currentYearInfo.Begin;
                        foreach (var record in config.StorageAccounts)
                        {
                            record.BO.Clear();
                            record.ElementId = 0;
                            record.Guid = null;
                            record.YearId = _currentYearInfo.Id;
                        }
                        foreach (var record in config.TransferOppositeAccounts)
                        {
                            record.ElementId = 0;
                            record.Guid = null;
                            record.YearId = _currentYearInfo.Id;
                        }

                        // After copying, IsDirty is left true so the copied setup counts as
                        // unsaved and Cancel asks about saving it.
                        leaveIsDirty = false;
                    }
                }
            }

            StorageStartDate = config.StorageStartDate;

            // Sorting by IsSaved == false puts saved rows first, because false sorts before true,
            // then orders each group by account text.
            config.StorageAccounts = config.StorageAccounts.OrderBy(x => x.IsSaved == false).ThenBy(x => x.Account).ToList();
            StorageAccounts.Clear();
            foreach (var rec in config.StorageAccounts)
            {
                StorageAccounts.Add(rec);
                rec.PropertyChanged += StorageAccount_PropertyChanged;
            }
            // Each list ends with one blank IsNew row, the entry row that ChooseStorageAccount and
            // ChooseTransferOppositeAccount extend.
            StorageAccounts.Add(new StorageAccountModel { IsNew = true });
            StorageAccounts.Last().PropertyChanged += StorageAccount_PropertyChanged;

            config.TransferOppositeAccounts = config.TransferOppositeAccounts.OrderBy(x => x.IsSaved == false).ThenBy(x => x.Account).ToList();
            TransferOppositeAccounts.Clear();
            foreach (var record in config.TransferOppositeAccounts)
            {
                TransferOppositeAccounts.Add(record);
                record.PropertyChanged += TransferOppositeAccount_PropertyChanged;
            }
            TransferOppositeAccounts.Add(new AccountModel { IsNew = true });
            TransferOppositeAccounts.Last().PropertyChanged += TransferOppositeAccount_PropertyChanged;

            RateDifferenceDebitAccount = config.RateDifferenceDebitAccount?.Account;
            RateDifferenceCreditAccount = config.RateDifferenceCreditAccount?.Account;
            // Document types are matched by DocumentShortcut against the lists built in the
            // constructor, so the selection is an item of the bound list; no match gives null,
            // which validation reports.
            SelectedCorrectionDocumentType = config.CorrectionDocumentType == null ? null : CorrectionDocumentTypes.FirstOrDefault(x => x.DocumentShortcut == config.CorrectionDocumentType.DocumentShortcut);
            SelectedTransferSettleDocumentType = config.TransferSettleDocumentType == null ? null : TransferSettleDocumentTypes.FirstOrDefault(x => x.DocumentShortcut == config.TransferSettleDocumentType.DocumentShortcut);
            SelectedReferenceRateType = config.ReferenceRateType;

            // Assigning the loaded values set IsDirty through OnPropertyChanged; it is cleared
            // here unless previous-year data was copied.
            if (leaveIsDirty) IsDirty = false;
        }

        /// <summary>
        /// Extends change notification so edits of the settings fields mark the form dirty.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            switch (propertyName)
            {
                case nameof(StorageStartDate):
                case nameof(RateDifferenceDebitAccount):
                case nameof(RateDifferenceCreditAccount):
                case nameof(SelectedCorrectionDocumentType):
                case nameof(SelectedTransferSettleDocumentType):
                case nameof(SelectedReferenceRateType):
                    // Only these six properties count as edits; selection changes, DialogResult
                    // and IsFormDataValid do not set IsDirty.
                    IsDirty = true;
                    return;
            }
        }

        /// <summary>
        /// Checks a storage account chosen in the picker: first for duplicates in StorageAccounts,
        /// then with the service's storage account rule.
        /// </summary>
        public bool IsStorageAccountValid(string account, string currentAccount = "")
        {
            bool isValid = account != null;

            // When the chosen account equals the row's current one, that row already holds it, so
            // one occurrence is allowed and two mean a duplicate; for example "201" present once
            // passes.
            if (account == currentAccount)
            {
                isValid = StorageAccounts.Count(x => x.Account == account) > 1 ? false : true;
            }
            else
            {
                // For any other account even one existing occurrence fails, since the chosen value
                // would duplicate another row.
                isValid = StorageAccounts.Count(x => x.Account == account) > 0 ? false : true;
            }

            if (isValid)
            {
                // The service check runs only when the duplicate check passed.
                isValid = _itgService.IsStorageAccountValid(account);
            }

            return isValid;
        }

        /// <summary>
        /// Transfer opposite account counterpart of IsStorageAccountValid, with the same duplicate
        /// rule followed by the service's transfer opposite account check.
        /// </summary>
        public bool IsTransferOppositeAccountValid(string account, string currentAccount = "")
        {
            bool isValid = account != null;

            if (account == currentAccount)
            {
                isValid = TransferOppositeAccounts.Count(x => x.Account == account) > 1 ? false : true;
            }
            else
            {
                isValid = TransferOppositeAccounts.Count(x => x.Account == account) > 0 ? false : true;
            }

            if (isValid)
            {
                isValid = _itgService.IsTransferOppositeAccountValid(account);
            }

            return isValid;
        }

        /// <summary>
        /// Delegates to the service; used by the rate-difference picker callback, while
        /// ValidateForm calls the service directly.
        /// </summary>
        public bool IsRateDifferenceAccountValid(string account)
        {
            return _itgService.IsRateDifferenceAccountValid(account);
        }




    }
}
