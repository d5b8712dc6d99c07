using DevExpress.Xpf.Grid;

using Newtonsoft.Json;

using Prism.Commands;
using Prism.Events;

using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.App.Interfaces.Links;
using PrilaDex.Common.Application;
using PrilaDex.Common.Application.ViewModels;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.Validation;
using PrilaDex.Common.Wpf.Attributes;
using PrilaDex.Common.Wpf.ViewModel;
using PrilaDex.Handel.ApplicationLayer.Events;
using PrilaDex.Handel.ApplicationLayer.Validation.Attributes;
using PrilaDex.Handel.Core.Enums;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Interfaces;
using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Handel.Interfaces.DTO.Orders;
using PrilaDex.Handel.Interfaces.Services;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.Interfaces.ViewModels.Documents;
using PrilaDex.Handel.Interfaces.Views;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

using Unity;

using ValidationResult = PrilaDex.Common.Interfaces.Validation.ValidationResult;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    /// <summary>
    /// Klasa bazowa dla pracy na dokumentach poziomu "Zleceń i dokumentów".
    /// </summary>
    public abstract class DocumentBaseViewModel<T> : DocumentPartViewModel<T>, IDocumentBaseViewModel<T> where T : class
    {
        #region Pola prywatne

        /// <summary>
        /// Typ dokumentu połączony z kontrolką.
        /// </summary>
        private string _layoutTypeName;

        /// <summary> 
        /// Gets or sets the layout manager view model.
        /// </summary>
        public LayoutManagerViewModel LayoutManagerViewModel { get; set; }

        /// <summary>
        /// Gets or sets the name of the layout type.
        /// </summary>
        /// <value>
        /// The name of the layout type.
        /// </value>
        public string LayoutTypeName
        {
            get { return _layoutTypeName; }
            set { _layoutTypeName = value; OnPropertyChanged("LayoutTypeName"); }
        }

        /// <summary>
        /// Kontekst pracy zawiera dane obslugujace metody SelectValueCommand.
        /// Np. ładowanie wartości dla slowników : klient, jpk, dostawa, rejestry sprzedazy i z VAT-em
        /// </summary>
        public WorkingContext WorkingContext => _workingContext;

        /// <summary>
        /// Dane klasyfikacji budżetowej
        /// </summary>
        public IBasUpdateHelper BasUpdate { get; private set; }

        #endregion

        #region Pola prywatne

        /// <summary>
        /// Serwis kanału komunikacji aplikacji.
        /// </summary>
        [Dependency]
        public IEventAggregator EventAggregator { get; set; }

        /// <summary>
        /// Kontekst pracy zawiera dane obslugujace metody SelectValueCommand.
        /// Np. ładowanie wartości dla slowników : klient, jpk, dostawa, rejestry sprzedazy i z VAT-em
        /// </summary>
        private WorkingContext _workingContext = new WorkingContext();

        /// <summary>
        /// Okreśal czy dokumnt jest w stanie edycji.
        /// </summary>
        private bool isReadOnly = true;

        /// <summary>
        /// Okreśal czy zawsze okres?La czy okna jest zamykane
        /// </summary>
        protected bool SetDialogResult = true;

        /// <summary>
        /// Serwis obslugujący komunikaty okienkowe
        /// </summary>
        private IShowMessage showMessageService;

        /// <summary>
        /// Repozytorium dla odcze typu dokumentow.
        /// </summary>
        private IDocumentTypeRepository documentTypeRepository;

        /// <summary>
        /// Serwis informacji powiązanych z dokumentem
        /// </summary>
        private IDocumentRelatedDataInfoService relatedDataInfoService;

        /// <summary>
        /// Serwis kolumn dynamicznych.
        /// </summary>
        protected readonly IDynamicColumnService dynamicColumnService;

        /// <summary>
        /// Określa czy zapis lub anulowanie na oknie szczegółów zamknie okno.
        /// </summary>
        private bool? _dialogResult;

        /// <summary>
        /// Zmienna do komendy edit
        /// </summary>
        private DelegateCommand editCommand;
        /// <summary>
        /// Zmienna do komendy save
        /// </summary>
        private DelegateCommand saveCommnad;

        private DelegateCommand saveCommandSQLXML;

        private DelegateCommand issueCommandWithSQL;

        /// <summary>
        /// Zmienna do komendy issue
        /// </summary>
        private DelegateCommand issueCommand;

        /// <summary>
        /// Zmienna do komendy cancel
        /// </summary>
        private DelegateCommand cancelCommand;

        /// <summary>
        /// Zmienna do komendy keyLeft
        /// </summary>
        private DelegateCommand keyLeftCommand;

        /// <summary>
        /// Zmienna do komendy keyRight
        /// </summary>
        private DelegateCommand keyRightCommand;
        /// <summary>
        /// Zmienna do komendy addManyItems
        /// </summary>
        private DelegateCommand addManyItemsCommand;

        #endregion

        #region Konstruktory

        /// <summary>
        /// Inicjuje instancj? klasy.
        /// </summary>
        public DocumentBaseViewModel(IBasUpdateSubscription basUpdateSubscription, IUIComponentRegistrar uiComponentRegistrar)
        {
            // Commands are created in the constructor because the IsReadOnly and IsIssued setters
            // call RaiseCanExecuteChanged on them. A setter running before InitializeCommands
            // would find null fields.
            BasUpdate = new BasUpdateHelper(basUpdateSubscription);
            uiComponentRegistrar.RegisterSources();
            InitializeCommands();
        }

        #endregion

        #region Metody abstrakcyjne

        /// <summary>
        /// Tworzy nowy obiekt danych dokumentu.
        /// </summary>
        protected abstract T CreateDTO();

        /// <summary>
        /// Serializuje obiekt danych dokumentu do XML.
        /// </summary>
        protected abstract string CreateSerializedDTO(object obj);

        /// <summary>
        /// Serializuje obiekt danych dokumentu do JSON.
        /// </summary>
        protected abstract string CreateJsonFromDTO(object obj);

        /// <summary>
        /// Odczytuje dane dokumentu z bazy danych.
        /// </summary>
        protected abstract T Load();

        #endregion

        #region Metody prywatne

        /// <summary>
        /// Tworzenie komend
        /// </summary>
        private void InitializeCommands()
        {
            // Konstruuje komendę edit
            editCommand =
                new DelegateCommand(EditCommandExecuted, CanExecuteEditCommand);

            // Konstruuje komendę save
            saveCommnad =
                new DelegateCommand(SaveCommandExecuted, CanExecuteSaveCommand);

            // Konstruuje komendę save
            saveCommandSQLXML =
                new DelegateCommand(SaveCommandSQLXMLExecuted, CanExecuteSaveCommand);

            issueCommandWithSQL = new DelegateCommand(IssueCommandWithSqlExecuted, CanExecuteIssueCommand);

            // Konstruuje komendę issue
            issueCommand =
                new DelegateCommand(IssueCommandExecuted, CanExecuteIssueCommand);

            // Konstruuje komendę cancel
            cancelCommand =
                new DelegateCommand(CancelCommandExecuted, CanExecuteCancelCommand);

            // Konstruuje komendę keyLet
            keyLeftCommand =
                new DelegateCommand(KeyLeftCommandExecuted, CanExecuteKeyLeftCommand);

            // Konstruuje komendę keyRight
            keyRightCommand =
                new DelegateCommand(KeyRightCommandExecuted, CanExecuteKeyRightCommand);
            // Konstruuje komendę addManyItems
            addManyItemsCommand =
                new DelegateCommand(AddManyItemsCommandExecuted, CanExecuteAddManyItemsCommand);
        }


        /// <summary>
        /// Metoda określająca możliwość wykonania komendy (skrót klawiszowy)
        /// </summary>
        /// <returns>True - komenda może zostać wykonana.</returns>
        public bool CanExecuteAddManyItemsCommand()
        {
            return CanAddManyItems();
        }


        /// <summary>
        /// Metoda określająca możliwość wykonywania komendy (skrót klawiszowy)
        /// </summary>
        /// <returns>Czy komenda powinna być wykonana?</returns>
        protected virtual bool CanAddManyItems()
        {
            return !IsReadOnly;
        }


        /// <summary>
        /// Metoda wykonywana po użyciu komendy (skrót klawiszowy).
        /// </summary>
        public void AddManyItemsCommandExecuted()
        {
            if (IsReadOnly)
            {
                return;
            }

            AddManyItems();
        }


        /// <summary>
        /// Metoda dodająca wiele pozycji na dokumencie.
        /// </summary>
        protected virtual void AddManyItems()
        {
        }


        /// <summary>
        /// Metoda określająca możliwość wykonywania komendy issue
        /// </summary>
        /// <returns>Czy komenda issue może być wykonana?</returns>
        private bool CanExecuteIssueCommand()
        {
            if (IsIssued)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Metoda wykonywana po użyciu komendy issue (skrót klawiszowy).
        /// </summary>
        private void IssueCommandExecuted()
        {
            if (IsIssued)
            {
                showMessageService.ShowMessage("Wystawienie nie jest możliwe, dokument jest już wystawiony.");
                return;
            }

            var canEdit = true;
            OnBeforeIssue(ref canEdit);
            if (!canEdit)
            {
                return;
            }

            // This is set before validation so validators can apply issue-specific rules.
            IsGoingIssue = true;

            var result = Validate();
            // Warnings let the user go ahead with "Wystaw". Errors offer only "Anuluj", so the
            // document cannot be issued.
            if (result.HasErrors || result.HasWarnings)
            {
                var msgResult = showMessageService.ShowValidationResultInfo(
                    result.HasErrors
                        ? "Nie można wystawić dokumentu sprzedaży. Dane dokumentu są NIEPOPRAWNE."
                        : "Występują mankamenty w danych nie blokujące wystawienia dokumentu.",
                    result,
                    "Kontrola poprawności danych dokumentu",
                    result.HasErrors ? "Anuluj" : "Wystaw",
                    result.HasErrors ? "" : "Anuluj",
                    result.HasErrors ? MessageType.Error : MessageType.Warning);
                // With errors the method returns whatever the button result is.
                if (result.HasErrors || msgResult == MessageResult.Cancel)
                {
                    return;
                }
            }

            // The data is collected once and the same DTO is used for both the save and the issue.
            var dto = GetData();

            // Only a document in edit mode is saved before issuing. A read-only document is issued
            // as stored. A failed save stops the issue.
            if (!IsReadOnly)
            {
                if (Save(dto))
                {
                    // Zgłoszenie zdarzenia zapisu powiodło się.
                    OnSaveSucceeded?.Invoke(this, dto);
                }
                else

                {
                    return;
                }
            }

            // The state changes only when Issue succeeds. LoadData below runs in either case, so
            // the screen shows what the database holds.
            if (Issue(dto))
            {
                IsIssued = true;
                IsReadOnly = true;
            }

            // Załadowanie danych zapisanych w bazie.
            LoadData();
        }


        /// <summary>
        /// Metoda określająca możliwość wykonywania komendy save
        /// </summary>
        /// <returns>Czy komenda save może być wykonana?</returns>
        private bool CanExecuteSaveCommand()
        {
            if (IsReadOnly)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Metoda wykonywana po użyciu komendy save (skrót klawiszowy).
        /// </summary>
        private void SaveCommandExecuted()
        {
            // A plain save is not an issue, so issue-specific validation rules are switched off.
            IsGoingIssue = false;
            // Validation on save runs only for issued documents. For other documents the data is
            // saved without checks.
            if (IsIssued)
            {
                var result = Validate();
                if (result.HasErrors || result.HasWarnings)
                {
                    var msgResult = showMessageService.ShowValidationResultInfo(
                        "Dane dokumentu mogą być niepoprawne. Nie można będzie zapisać dokumentu.",
                        result,
                        "Kontrola poprawności danych dokumentu",
                        result.HasErrors ? "Anuluj" : "Zapisz",
                        result.HasErrors ? "" : "Anuluj",
                        result.HasErrors ? MessageType.Error : MessageType.Warning);
                    if (result.HasErrors || msgResult == MessageResult.Cancel)
                    {
                        return;
                    }
                }
            }

            var dto = GetData();

            if (Save(dto))
            {
                // Zgłoszenie zdarzenia zapisu powiodło się.
                OnSaveSucceeded?.Invoke(this, dto);
                // An issued document is reloaded and returns to read-only mode. Otherwise the
                // dialog is closed through DialogResult.
                if (IsIssued)
                {
                    LoadData();
                    IsReadOnly = true;
                    IsDirty = false;
                }
                else
                {


                    IsDirty = false;
                    DialogResult = true;
                }
            }
        }

        private void SaveCommandReletedExecuted()
        {
            IsGoingIssue = false;

            var dto = GetData();

            if (Save(dto))
            {
                // Zgłoszenie zdarzenia zapisu powiodło się.
                OnSaveSucceeded?.Invoke(this, dto);
                if (IsIssued)
                {
                    LoadData();
                    IsReadOnly = true;
                    IsDirty = false;
                }
                else
                {
                    // This variant keeps the window open. After the reload a document that is not
                    // issued stays editable.
                    LoadData();
                    IsReadOnly = false;
                    IsDirty = false;
                }
            }
        }

        private void SaveCommandSQLXMLExecuted()
        {
            IsGoingIssue = false;

            if (IsIssued)
            {
                var result = Validate();
                if (result.HasErrors || result.HasWarnings)
                {
                    var msgResult = showMessageService.ShowValidationResultInfo(
                        "Dane dokumentu mogą być niepoprawne. Nie można będzie zapisać dokumentu.",
                        result,
                        "Kontrola poprawności danych dokumentu",
                        result.HasErrors ? "Anuluj" : "Zapisz",
                        result.HasErrors ? "" : "Anuluj",
                        result.HasErrors ? MessageType.Error : MessageType.Warning);
                    if (result.HasErrors || msgResult == MessageResult.Cancel)
                    {
                        return;
                    }
                }
            }

            try
            {

                // GetSerializedData returns [0] XML, [1] DTO and [2] JSON. Only the JSON goes to
                // SaveJsonForRI.
                object[] data = GetSerializedData();

                object[] results = SaveJsonForRI((string)data[2], DocumentBaseType);

                // A null or empty result stops the save with a message, and IsDirty and
                // DialogResult are left as they were.
                if (results == null || results.Length == 0)
                {
                    showMessageService.ShowMessage("Funkcja nie zwróciła wyniku");
                    return;
                }

                // ========================= ZABEZPIECZENIA ==========================

                // results[1] - komunikat
                string message = null;

                // results[1] may be a string, a collection or another object. Collections are
                // joined with ", " and null items are skipped, so ["a", null, "b"] becomes "a, b".
                if (results.Length > 1 && results[1] != null)
                {
                    object raw = results[1];

                    if (raw is string s)
                    {
                        message = s;
                    }
                    else if (raw is System.Collections.IEnumerable enumerable &&
                             !(raw is string))
                    {
                        try
                        {
                            var list = new List<string>();

                            foreach (var item in enumerable)
                            {
                                if (item != null)
                                    list.Add(item.ToString());
                            }

                            message = string.Join(", ", list);
                        }
                        catch
                        {
                            message = raw.ToString();
                        }
                    }
                    else
                    {
                        message = raw.ToString();
                    }
                }

                // ========================= LOGIKA ===========================

                if (!string.IsNullOrEmpty(message))
                {
                    // results[2] - status
                    var status = results.Length > 2 && results[2] != null
                        ? (DocumentStateForRIEnum)results[2]
                        : DocumentStateForRIEnum.Correct;

                    switch (status)
                    {
                        case DocumentStateForRIEnum.Correct:
                            showMessageService.ShowMessage(message);
                            break;

                        // NoRI shows an error and stops the save. For Candidate, answering No also
                        // stops it.
                        case DocumentStateForRIEnum.NoRI:
                            showMessageService.ShowError(message);
                            return;

                        case DocumentStateForRIEnum.Candidate:
                            var answer = showMessageService.ShowQuestion(message);
                            if (answer == MessageResult.No)
                                return;
                            break;
                    }
                }

                // ========================= JSON → DTO ===========================

                T dto = DeserializeJson<T>(results[0].ToString());

                // ========================= DTO → XML ===========================

                string xml = CreateSerializedDTO(dto);

                // ========================= SAVE ===========================

                if (SaveXMLToSQL(
                    xml,
                    Id,
                    DocumentBaseType,
                    (T)data[1],
                    documentType?.Type ?? DocumentTypeEnum.ProformaSales))
                {
                    // The event receives the DTO collected from the form, not the one deserialized
                    // from the result.
                    OnSaveSucceeded?.Invoke(this, (T)data[1]);
                }

                // IsDirty is cleared and the window state changes whether or not SaveXMLToSQL
                // returned true.
                IsDirty = false;

                if (IsIssued)
                {
                    IsReadOnly = true;
                }
                else
                {
                    DialogResult = true;
                }
            }
            catch (Exception ex)
            {
                // Any exception in the sequence is shown in a message box, including its full
                // text, and the window stays open.
                System.Windows.MessageBox.Show("Nie udało sie wygenerować pliku xml : " + ex);
            }
        }

        public K DeserializeJson<K>(string json)
        {
            // With TypeNameHandling.None, $type entries in the JSON are ignored and no types named
            // in the payload are created.
            return JsonConvert.DeserializeObject<K>(json, new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.None,
                Formatting = Newtonsoft.Json.Formatting.Indented
            });
        }

        /// <summary>
        /// Metoda wykonywana po użyciu komendy issueSql (skrót klawiszowy).
        /// </summary>
        private void IssueCommandWithSqlExecuted()
        {
            // InProgress and ProgressStatus are reset in finally, so the progress indicator also
            // clears on an early return or an exception.
            ProgressStatus = "Wystawianie dokumentu...";
            InProgress = true;

            try
            {
                IssueCommandWithSQLExecutedInternal();
            }
            finally
            {
                InProgress = false;
                ProgressStatus = null;
            }
        }

        /// <summary>
        /// Metoda wykonywana po użyciu komendy issueSql (skrót klawiszowy).
        /// </summary>
        private void IssueCommandWithSQLExecutedInternal()
        {
            if (IsIssued)
            {
                showMessageService.ShowMessage("Wystawienie nie jest możliwe, dokument jest już wystawiony.");
                return;
            }

            var canEdit = true;
            OnBeforeIssue(ref canEdit);
            if (!canEdit)
            {
                return;
            }

            IsGoingIssue = true;
            var result = Validate();
            if (result.HasErrors || result.HasWarnings)
            {
                var msgResult = showMessageService.ShowValidationResultInfo(
                    result.HasErrors
                        ? "Nie można wystawić dokumentu sprzedaży. Dane dokumentu są NIEPOPRAWNE."
                        : "Występują mankamenty w danych nie blokujące wystawienia dokumentu.",
                    result,
                    "Kontrola poprawności danych dokumentu",
                    result.HasErrors ? "Anuluj" : "Wystaw",
                    result.HasErrors ? "" : "Anuluj",
                    result.HasErrors ? MessageType.Error : MessageType.Warning);

                if (result.HasErrors || msgResult == MessageResult.Cancel)
                {
                    return;
                }
            }

            // Data is serialized before the IsReadOnly check, so it is also built for a read-only
            // document.
            object[] data = GetSerializedData();

            if (!IsReadOnly)
            {
                // Here results[1] and results[2] are read without a length or null check.
                object[] results = SaveJsonForRI((string)data[2], DocumentBaseType);
                if (!string.IsNullOrEmpty(results[1].ToString()))
                {
                    switch ((DocumentStateForRIEnum)results[2])
                    {
                        case DocumentStateForRIEnum.Correct:
                            showMessageService.ShowMessage(results[1].ToString());
                            break;

                        case DocumentStateForRIEnum.NoRI:
                            showMessageService.ShowError(results[1].ToString());
                            return;

                        case DocumentStateForRIEnum.Candidate:
                            if (showMessageService.ShowQuestion(results[1].ToString()) == MessageResult.No)
                                return;
                            break;

                        default:
                            break;
                    }
                }

                T dto = DeserializeJson<T>(results[0].ToString());

                var xmlDoc = CreateSerializedDTO(dto);

                // documentType is dereferenced directly here.
                if (SaveXMLToSQL(xmlDoc, Id, DocumentBaseType, (T)data[1], documentType.Type))
                {
                    // Zgłoszenie zdarzenia zapisu powiodło się.
                    OnSaveSucceeded?.Invoke(this, (T)data[1]);
                }
                else
                {
                    return;
                }
            }

            // The document is issued from the DTO collected from the form, even when the XML was
            // built from the returned JSON.
            if (Issue((T)data[1]))
            {
                IsIssued = true;
                IsReadOnly = true;
            }

            // Załadowanie danych zapisanych w bazie.
            LoadData();
        }

        /// <summary>
        /// Metoda wykonująca walidację danych.
        /// </summary>
        protected ValidationResult Validate()
        {
            var results = new ValidationResult();
            Validate(results);

            // Subclasses can add or change entries after the standard validation.
            OnBeforeValidationEnds(results);

            return results;
        }

        /// <summary>
        /// Metoda zostanie wywołana po walidacji modelu.
        /// </summary>
        public virtual void OnBeforeValidationEnds(ValidationResult result)
        {
        }

        /// <summary>
        /// Metoda zostanie wywołana przed cancel
        /// </summary>
        protected virtual bool OnCancel()
        {
            return true;
        }

        /// <summary>
        /// Anuluje operację edycji lub prezentacji modelu.
        /// </summary>
        public bool Cancel()
        {
            // Cancelling a document that is already read-only always succeeds. Otherwise OnCancel
            // may veto it and keep edit mode.
            if (IsReadOnly)
            {
                return true;
            }

            if (!OnCancel())
            {
                return false;
            }

            IsReadOnly = true;
            return true;
        }

        /// <summary>
        /// Save document
        /// </summary>
        /// <returns>Czy operacja powiodła się?</returns>
        public bool Save()
        {
            // Only an editable document is saved. This returns true even when saving was skipped
            // or stopped by a message.
            if (CanExecuteSaveCommand())
            {
                SaveCommandSQLXMLExecuted();
            }

            return true;
        }

        /// <summary>
        /// Save document
        /// </summary>
        /// <returns>Czy operacja powiodła się?</returns>
        public bool SaveRelated()
        {
            if (CanExecuteSaveCommand())
            {
                SaveCommandReletedExecuted();
            }

            return true;
        }

        /// <summary>
        /// Zapisz dokument
        /// </summary>
        /// <param name="dto">Dokument.</param>
        /// <returns>Czy operacja powiodła się?</returns>
        protected virtual bool Save(T dto)
        {
            return true;
        }

        protected virtual object[] SaveJsonForRI(string xml, DocumentBaseTypeEnum documentBaseTypeEnum)
        {
            return SaveJsonForRI(xml, documentBaseTypeEnum);
        }

        protected virtual bool SaveXMLToSQL(string xml, int? id, DocumentBaseTypeEnum documentBaseTypeEnum, T dto, DocumentTypeEnum documentType)
        {
            return true;
        }

        /// <summary>
        /// Metoda zostanie wywołana przed issue
        /// </summary>
        protected virtual void OnBeforeIssue(ref bool canIssue)
        {
        }

        /// <summary>
        /// Gets document data.
        /// </summary>
        public T GetData()
        {
            // Each call builds a new DTO from the current view-model state.
            var dto = CreateDTO();
            CollectData(dto);

            return dto;
        }


        /// <summary>
        /// Gets document data.
        /// </summary>
        public object[] GetSerializedData()
        {
            // Fixed layout: index 0 holds XML, 1 the DTO and 2 the JSON. Callers cast by these
            // positions.
            object[] results = new object[3];

            var dto = CreateDTO();
            CollectData(dto);

            string serializedData = CreateSerializedDTO(dto);
            string serializedJsonData = CreateJsonFromDTO(dto);

            results[0] = serializedData;
            results[1] = dto;
            results[2] = serializedJsonData;

            return results;
        }

        /// <summary>
        /// Metoda określająca możliwość wykonywania komendy edit
        /// </summary>
        /// <returns>Czy komenda edit może być wykonana?</returns>
        private bool CanExecuteEditCommand()
        {
            if (!IsReadOnly)
            {
                return false;
            }

            // Archived orders cannot be edited. Archived documents of other kinds can.
            if (DocumentBaseType == DocumentBaseTypeEnum.Order && IsArchived)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Metoda wykonywana po użyciu komendy edit (skrót klawiszowy).
        /// </summary>
        private void EditCommandExecuted()
        {
            bool canEdit = true;
            OnBeforeEdit(ref canEdit);
            // OnBeforeEdit may veto, and then the document stays read-only.
            if (canEdit)
            {
                IsReadOnly = false;

                // OnAfterEdit runs only for price offers.
                if (DocumentBaseType == DocumentBaseTypeEnum.PriceOffer)
                {
                    OnAfterEdit();
                }
            }
        }

        /// <summary>
        /// Metoda określająca możliwość wykonywania komendy cancel
        /// </summary>
        /// <returns>Czy komenda cancel może być wykonana?</returns>
        private bool CanExecuteCancelCommand()
        {
            return true;
        }

        /// <summary>
        /// Metoda wykonywana po użyciu komendy cancel (skrót klawiszowy).
        /// </summary>
        private void CancelCommandExecuted()
        {
            // The dialog closes with false only when Cancel succeeded.
            if (!Cancel())
            {
                return;
            }

            DialogResult = false;
        }

        /// <summary>
        /// Metoda określająca możliwość wykonywania komendy keyLeft
        /// </summary>
        /// <returns>Czy komenda keyLeft może być wykonana?</returns>
        private bool CanExecuteKeyLeftCommand()
        {
            return true;
        }

        /// <summary>
        /// Metoda wykonywana po użyciu komendy keyLeft (skrót klawiszowy).
        /// </summary>
        private void KeyLeftCommandExecuted()
        {
            SignalManager?.Publish(ChangeTabItemDirection.Left);
        }

        /// <summary>
        /// Metoda określająca możliwość wykonywania komendy keyRight
        /// </summary>
        /// <returns>Czy komenda keyRight może być wykonana?</returns>
        private bool CanExecuteKeyRightCommand()
        {
            return true;
        }

        /// <summary>
        /// Metoda wykonywana po użyciu komendy keyRight (skrót klawiszowy).
        /// </summary>
        private void KeyRightCommandExecuted()
        {
            SignalManager?.Publish(ChangeTabItemDirection.Right);
        }

        #endregion

        #region Właściwości publiczne

        /// <summary>
        /// Obiekt obslugujący komunikaty systemowe
        /// </summary>
        [Dependency]
        public IShowMessage ShowMessageService
        {
            get { return showMessageService; }
            set
            {
                if (showMessageService != value)
                {
                    showMessageService = value;
                    OnPropertyChanged(nameof(ShowMessageService));
                }
            }
        }

        /// <summary>
        /// Repozytorium typu dokumentu.
        /// </summary>
        [Dependency]
        public IDocumentTypeRepository DocumentTypeRepository
        {
            get { return documentTypeRepository; }
            set
            {
                if (documentTypeRepository != value)
                {
                    documentTypeRepository = value;
                    OnPropertyChanged(nameof(DocumentTypeRepository));
                }
            }
        }

        /// <summary>
        /// Serwis informacji powiązanych z dokumentem
        /// </summary>
        [Dependency]
        public IDocumentRelatedDataInfoService RelatedDataInfoService
        {
            get { return relatedDataInfoService; }
            set
            {
                if (relatedDataInfoService != value)
                {
                    relatedDataInfoService = value;
                    OnPropertyChanged(nameof(RelatedDataInfoService));
                }
            }
        }

        /// <summary>
        /// Określa, czy dokument jest w trybie edycji.
        /// </summary>
        public bool IsReadOnly
        {
            get { return isReadOnly; }
            protected set
            {
                if (isReadOnly != value)
                {
                    isReadOnly = value;
                    // Edit, save, issue and add-many availability all depend on IsReadOnly. Each
                    // one is re-queried so toolbar buttons and shortcuts update together.
                    editCommand.RaiseCanExecuteChanged();
                    saveCommnad.RaiseCanExecuteChanged();
                    saveCommandSQLXML.RaiseCanExecuteChanged();
                    issueCommandWithSQL.RaiseCanExecuteChanged();
                    issueCommand.RaiseCanExecuteChanged();
                    addManyItemsCommand.RaiseCanExecuteChanged();
                    // Subscribers are notified only after the commands have been re-evaluated.
                    OnPropertyChanged(nameof(IsReadOnly));
                }
            }
        }

        /// <summary>
        /// Czy zapis lub anulowanie na oknie szczegółów zamknie okno.
        /// </summary>
        public bool? DialogResult
        {
            get { return _dialogResult; }
            set
            {
                // When SetDialogResult is false every assignment is ignored, so save and cancel
                // leave the window open.
                if (SetDialogResult)
                {
                    if (_dialogResult != value)
                    {
                        _dialogResult = value;
                        OnPropertyChanged(nameof(DialogResult));
                    }
                }

            }
        }

        /// <summary>
        /// Komenda edit
        /// </summary>
        public ICommand EditCommand
        {
            get
            {
                return editCommand;
            }
        }
        /// <summary>
        /// Komenda save
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                return saveCommnad;
            }
        }

        public ICommand SaveCommandSQLXML
        {
            get
            {
                return saveCommandSQLXML;
            }
        }

        public ICommand IssueCommandWithSQL
        {
            get
            {
                return issueCommandWithSQL;
            }
        }

        /// <summary>
        /// Komenda issue
        /// </summary>
        public ICommand IssueCommand
        {
            get
            {
                return issueCommand;
            }
        }

        /// <summary>
        /// Komenda cancel
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return cancelCommand;
            }
        }

        /// <summary>
        /// Komenda keyLeft
        /// </summary>
        public ICommand KeyLeftCommand
        {
            get
            {
                return keyLeftCommand;
            }
        }

        /// <summary>
        /// Komenda keyRight
        /// </summary>
        public ICommand KeyRightCommand
        {
            get
            {
                return keyRightCommand;
            }
        }
        /// <summary>
        /// Komenda addManyItems
        /// </summary>
        public ICommand AddManyItemsCommand
        {
            get
            {
                return addManyItemsCommand;
            }
        }

        #endregion

        /// <summary>
        /// Reakcja na otworzenie okna robboczego i inicjacja informacji na nim.
        /// </summary>
        /// <param name="newDocumentParameters">Parametry nowego dokumentu.</param>
        protected override void OnNewDocument(NewDocumentParameters newDocumentParameters)
        {
            // A new document is editable before base.OnNewDocument runs, so that code sees edit
            // mode.
            IsReadOnly = false;

            // Only values that were supplied are applied. Missing ones keep the defaults or the
            // current values.
            if (newDocumentParameters.DocumentTypeId.HasValue)
            {
                // Setting DocumentTypeId loads the type, updates the shortcut and resets the
                // series.
                DocumentTypeId = newDocumentParameters.DocumentTypeId;
            }

            if (newDocumentParameters.CatalogId.HasValue)
            {
                CatalogId = newDocumentParameters.CatalogId;
            }

            if (newDocumentParameters.KindId.HasValue)
            {
                KindId = newDocumentParameters.KindId;
            }


            base.OnNewDocument(newDocumentParameters);
        }

        /// <summary>
        /// Metoda otwiera dokument.
        /// </summary>
        /// <param name="documentId">ID otwieranego dokumentu.</param>
        public virtual void Open(int documentId)
        {
            // Initialize must run before loading so the signal channel exists.
            Initialize();

            Id = documentId;
            LoadData();

            // Opening always ends in read-only mode, whatever state it was in before.
            IsReadOnly = true;
        }

        /// <summary>
        /// Metoda otwiera dokument w trybie edycji.
        /// </summary>
        /// <param name="documentId">ID otwieranego dokumentu.</param>
        public virtual void Edit(int documentId)
        {
            Initialize();

            Id = documentId;
            LoadData();

            // This sets the field, not the property, so no CanExecuteChanged is raised here. It
            // makes sure the edit command sees a read-only document, and the later switch to false
            // goes through the property and raises every notification.
            isReadOnly = true;

            if (!IsIssued)
            {
                // Issued documents are only opened for viewing. Only documents that are not issued
                // are switched into edit mode, and that runs through OnBeforeEdit.
                editCommand.Execute();
            }
        }

        /// <summary>
        /// Metoda załadowuje dane dokumentu z bazy danych.
        /// </summary>
        public void LoadData()
        {
            var dto = Load();

            LoadData(dto);
            // An empty property name tells WPF bindings that every property of this object may
            // have changed. All controls then refresh after the reload.
            OnPropertyChanged("");
        }

        /// <summary>
        /// Metoda wymusza opuszczenie obecnego TextBox'a i przypisanie mu obiektowi biznesowemu DocumentPosition swojej wartosci.
        /// </summary>
        public virtual void TryToLeaveField()
        {
            if (!IsReadOnly)
            {
                // Outside edit mode nothing is written.
                TextBox focusedTextbox = Keyboard.FocusedElement as TextBox;
                if (focusedTextbox != null)
                {
                    var editDataCell = focusedTextbox.DataContext as EditGridCellData;
                    // Only an editable, unsealed grid cell with a row, a column and a non-null
                    // value is copied.
                    if (editDataCell != null && !editDataCell.IsSealed && editDataCell.Row != null && editDataCell.Column != null && !editDataCell.Column.ReadOnly && editDataCell.Value != null)
                    {
                        // The column FieldName must match a public property of the row object.
                        // Otherwise nothing is written.
                        var property = editDataCell.Row.GetType().GetProperty(editDataCell.Column.FieldName);
                        if (property != null)
                        {
                            // This writes the cell's pending value before the editor commits it,
                            // so collected data includes what is being typed.
                            property.SetValue(editDataCell.Row, editDataCell.Value, null);
                        }
                    }
                }
            }
        }

        #region Właściwości

        /// <summary>
        /// Unikalny identyfikator w terminie jednej sesji.
        /// Używany w kontekście UI.
        /// </summary>
        public Guid Guid { get; set; }


        /// <summary>
        /// Identyfikator dokumentu.
        /// </summary>
        private int? id;
        public int? Id
        {
            get { return id; }
            // Id is set only from this class or subclasses, and notifies only on a change.
            protected set { if (id != value) { id = value; OnPropertyChanged(nameof(Id)); } }
        }

        /// <summary>
        /// Kategoria dokumentu: zlecenie, lub dokument.
        /// Metoda Open i Edit powinny ustawiać tę właściwość na wartości właściwej.
        /// </summary>
        public virtual DocumentBaseTypeEnum DocumentBaseType { get; set; }

        /// <summary>
        /// Zawiera symbol typu dokumentu.
        /// Umożliwia załadowanie typu dokumentu np.: F-VAT.
        /// UWAGA : Przypisanie pustego łańcucha wyczyści typ dokumentu w kontrolce.
        /// </summary>
        protected string documentTypeShortcut;
        public string DocumentTypeShortcut
        {
            get { return documentTypeShortcut; }
            set
            {
                // Setting the same shortcut again does nothing, which avoids resetting the series
                // and the number.
                if (documentTypeShortcut != value)
                {
                    // Wartość faktyczna przeazana do właściwości.
                    // Jako DocumentType
                    DocumentType documentTypeTemp = null;
                    // Jesli została przekazana wartość
                    if (!String.IsNullOrEmpty(value))
                    {
                        // Pobranie typu dokumentu na podstawie nazwy.
                        documentTypeTemp = documentTypeRepository.GetByDocumentCode(value);
                        // Jeżeli poprawny powinno się ustawić
                        // aby była zgodność z właściwością DocumentType
                        if (documentTypeTemp != null)
                        {
                            // The code is stored as the repository returns it, so the field
                            // matches the DocumentType it came from.
                            documentTypeShortcut = documentTypeTemp.Code;
                            DocumentType = documentTypeTemp;
                        }
                        else
                        {
                            // An unknown code throws before any field changes, so the previous
                            // type and shortcut stay in place.
                            throw new Exception("Wskazany typ dokumentu nie istnieje.");
                        }
                    }
                    else
                    {
                        // Wyczyszczenie typu dokumentu na podstawie nazwy.
                        DocumentType = null;
                    }

                    // Wystąpiła zmiana w właściwości DocumentTypeShortcut
                    OnPropertyChanged(nameof(DocumentTypeShortcut));

                    // Częsta sytuacja że dany typ dokumentu obejmuje tylko jedną serię.
                    // Należy ustawić zmienne dla takiej sytuacji.
                    ResetDocumentNumeration();
                }
            }
        }

        /// <summary>
        /// Identyfikator typu dokumentu połączony z kontrolką.
        /// </summary>
        [DirtyCheck]
        public virtual int? DocumentTypeId
        {
            // The identifier always comes from the loaded DocumentType. There is no separate field
            // to keep in sync.
            get { return documentType?.Id; }
            set
            {
                // Uwzględnienie przypadku gdy nie wskazano typu dokumentu.
                if ((documentType?.Id != value))
                {
                    // Pobranie informacji o typie dokumentu.
                    if (value.HasValue)
                    {
                        // Pobranie informacji o typie dokumentu na podstawie ID.
                        this.DocumentType = documentTypeRepository.GetById(value.Value);
                        // Przypisanie wartości zmiennej do obsługi kontrolki.
                        // Zmiana obj biznesowego, odwołanie do metody ResetDocumentNumeration().
                        // Dlatego musi być ustawiony przed.
                        this.documentTypeShortcut = this.DocumentType?.Code;
                        // Wystąpiła zmiana w właściwości DocumentTypeShortcut
                        OnPropertyChanged(nameof(DocumentTypeShortcut));

                        // Częsta sytuacja że dany typ dokumentu obejmuje tylko jedną serię.
                        // Należy ustawić zmienne dla takiej sytuacji.
                        ResetDocumentNumeration();
                    }
                    else
                    {
                        // UWAGA : Tutaj nie może być ustawiony nowy obiekt ale null.
                        OnPropertyChanged(nameof(DocumentTypeId));
                    }
                }
            }
        }

        /// <summary>
        /// Typ dokumentu.
        /// </summary>
        private DocumentType documentType;

        /// <summary>
        /// Typ dokumentu powiązany z kontrolką.
        /// </summary>
        public DocumentType DocumentType
        {
            get { return documentType; }
            set
            {
                // Assigning the same instance again does not repeat OnDocumentTypeUpdate, and so
                // does not reset JpkV7.
                if (documentType != value)
                {
                    documentType = value;
                    OnDocumentTypeUpdate();
                }
            }
        }

        /// <summary>
        /// JPK_V7 na dokumencie. (K_44)
        /// </summary>
        private string jpkV7;

        /// <summary>
        /// JPK_V7 na dokumencie. (K_44)
        /// </summary>
        [DirtyCheck]
        public string JpkV7
        {
            get { return jpkV7; }

            set
            {
                if (value != jpkV7)
                {
                    jpkV7 = value;
                    OnPropertyChanged(nameof(JpkV7));
                }
            }
        }

        /// <summary>
        /// Identyfikator serii dokumentu połączony z kontrolką.
        /// Lista potencjalnych wartości zostanie ustawiona na podstawie listy serii ustawionej w DocumentType.
        /// </summary>
        protected int? documentNumerationId;
        [DirtyCheck]
        [DocumentRequired(ErrorMessage = "Nieokreślona nazwa serii.")]
        public int? DocumentNumerationId
        {
            get { return documentNumerationId; }
            set
            {
                if (documentNumerationId != value)
                {
                    if (value.HasValue)
                    {
                        // This lookup requires documentType to be set. An Id that is not among the
                        // type's series ends up as null in all three series fields.
                        documentNumeration = documentType.DocumentNumerations.FirstOrDefault(n => n.Id == value);
                        documentNumerationCode = documentNumeration?.Shortcut;
                        // Wystąpiła synchronizacja tej wartości ze zmienną DocumentNumeration na obj. biznesowym.
                        documentNumerationId = documentNumeration?.Id;
                    }
                    else
                    {
                        documentNumeration = null;
                        documentNumerationCode = null;
                        documentNumerationId = null;
                    }

                    // Any change of series clears the document number, because a number belongs to
                    // one series.
                    DocumentNumber = "";

                    OnPropertyChanged(nameof(DocumentNumerationId));
                    OnPropertyChanged(nameof(DocumentNumerationCode));
                    OnPropertyChanged(nameof(DocumentNumeration));
                }
            }
        }

        /// <summary>
        /// Nazwa skrócona serii połączonej z kontrolką.
        /// Lista potencjalnych wartości nie będzie ustawiona, wymagana będzie zmiana właściwości
        /// po to żeby uzyskać aktualne wartości.
        /// </summary>
        protected string documentNumerationCode;
        [DirtyCheck]
        public string DocumentNumerationCode
        {
            get { return documentNumerationCode; }
            set
            {
                if (documentNumerationCode != value)
                {
                    // Ustawienie nowej wartości DocumentNumerationId.
                    if (!string.IsNullOrEmpty(value))
                    {
                        // With no document type set, a non-empty code leaves the series fields as
                        // they were, but the number is still cleared and change notifications are
                        // still raised.
                        if (documentType != null)
                        {
                            documentNumeration = documentType.DocumentNumerations.FirstOrDefault(n => n.Shortcut == value);
                            documentNumerationCode = documentNumeration?.Shortcut;
                            // No wartość w obszarze kontrolki musi być zsynchronizowana.
                            documentNumerationId = documentNumeration?.Id;
                        }
                    }
                    else
                    {
                        documentNumeration = null;
                        documentNumerationCode = null;
                        documentNumerationId = null;
                    }

                    DocumentNumber = "";

                    OnPropertyChanged(nameof(DocumentNumerationId));
                    OnPropertyChanged(nameof(DocumentNumerationCode));
                    OnPropertyChanged(nameof(DocumentNumeration));
                }
            }
        }

        // Uwaga : Ustawianie tylko z poziomu DocumentNumerationId
        protected DocumentNumeration documentNumeration;
        public DocumentNumeration DocumentNumeration => documentNumeration;

        public IEnumerable<DocumentNumeration> DocumentNumerationsSource
        {
            get
            {
                // A series stays in the list when it is the one currently selected, even if it or
                // the type is inactive. A loaded document can then still show its own series.
                return this.DocumentType?.DocumentNumerations?.Where(
                    // np. jeżeli wybieramy post ṝwniez gdy o jest niaktywny to chcemby by numer riej byl dostępny
                    n => (DocumentType.Active && n.Active) || n.Shortcut == DocumentNumerationCode);
            }
        }


        private void ResetDocumentNumeration()
        {
            // A document type often has a single series, so that one is picked automatically. For
            // example, a type with only series "A" selects "A", while a type with "A" and "B", or
            // with none, leaves the series empty for the user to choose.
            if (DocumentNumerationsSource?.Count() == 1)
            {
                DocumentNumerationId = DocumentNumerationsSource.First().Id;
            }
            else
            {
                DocumentNumerationId = null;
            }
        }

        /// <summary>
        /// Numer dokumentu.
        /// </summary>
        private string documentNumber;
        [DirtyCheck]
        public string DocumentNumber
        {
            get { return documentNumber; }
            set
            {

                if (documentNumber != value)
                {
                    documentNumber = value;
                    OnPropertyChanged(nameof(DocumentNumber));
                }
            }
        }

        /// <summary>
        /// Określa czy dokument jest oparty o walutę.
        /// </summary>
        public virtual bool IsCurrencyDocument => this.documentType?.Type == DocumentTypeEnum.CurrencyDocument;

        /// <summary>
        /// Rodzaj dokumentu.
        /// </summary>
        private int? kindId;
        [DirtyCheck]
        public int? KindId
        {
            get { return kindId; }
            set
            {
                if (kindId != value)
                {
                    kindId = value;
                    OnPropertyChanged(nameof(KindId));
                }
            }
        }

        /// <summary>
        /// Katalog dokumentu.
        /// </summary>
        private int? catalogId;
        [DirtyCheck]
        public int? CatalogId
        {
            get { return catalogId; }
            set
            {
                if (catalogId != value)
                {
                    catalogId = value;
                    OnPropertyChanged(nameof(CatalogId));
                }
            }
        }


        /// <summary>
        /// Określa czy dokument został wystawiony.
        /// </summary>
        private bool isIssued;
        public bool IsIssued
        {
            get { return isIssued; }
            // Both issue commands depend on IsIssued, so both are re-queried when it changes.
            protected set { if (isIssued != value) { isIssued = value; issueCommand.RaiseCanExecuteChanged(); issueCommandWithSQL.RaiseCanExecuteChanged(); OnPropertyChanged(nameof(IsIssued)); } }
        }

        /// <summary>
        /// Określa czy dokument wykorzystuje, ewidencję środków trwałych.
        /// </summary>
        private bool isIORecUsed;
        public bool IsIORecUsed
        {
            get { return isIORecUsed; }
            protected set { if (isIORecUsed != value) { isIORecUsed = value; OnPropertyChanged(nameof(IsIORecUsed)); } }
        }

        /// <summary>
        /// Określa czy dokument jest zaimportowany z HM.
        /// </summary>
        public bool HmImported { get; protected set; }

        /// <summary>
        /// Określa czy dokument jest zarchiwizowany.
        /// </summary>
        public bool IsArchived { get; protected set; }

        /// <summary>
        /// Data wystawienia.
        /// </summary>
        protected DateTime? issueDate;
        [DirtyCheck]
        public virtual DateTime? IssueDate
        {
            get { return issueDate; }
            set
            {
                if (issueDate != value)
                {
                    issueDate = value;
                    OnPropertyChanged(nameof(IssueDate));
                }
            }
        }

        /// <summary>
        /// Data rejestracji.
        /// </summary>
        private DateTime? inRegisterDate;
        [DirtyCheck]
        public DateTime? InRegisterDate
        {
            get { return inRegisterDate; }
            set
            {
                if (inRegisterDate != value)
                {
                    inRegisterDate = value;
                    OnPropertyChanged(nameof(InRegisterDate));
                }
            }
        }

        /// <summary>
        /// TagField.
        /// </summary>
        private string tagField;
        [DirtyCheck]
        public string TagField
        {
            get { return tagField; }
            set { if (value != tagField) { tagField = value; OnPropertyChanged(nameof(TagField)); } }
        }

        /// <summary>
        /// Właściwość używana w okustmilacji danych
        /// gdy jest ona w toku to jest ustawiona na true
        /// </summary>
        private bool isGoingIssue;

        public bool IsGoingIssue
        {
            get { return isGoingIssue; }
            protected set
            {
                if (isGoingIssue != value)
                {
                    isGoingIssue = value;
                    OnPropertyChanged(nameof(IsGoingIssue));
                }
            }
        }

        #endregion

        #region Zdarzenia

        /// <summary>
        /// Zdarzenie wystkpi po zapisie dokumentu.
        /// </summary>
        public event Action<IDocumentBaseViewModel<T>, T> OnSaveSucceeded;

        #endregion

        /// <summary>
        /// Inicjalizuje obiekty.
        /// Uwaga: Tylko jeden raz.
        /// </summary>
        bool initialized;
        private void Initialize()
        {
            if (!initialized)
            {
                // Utworzenie kanału komunikacyjnego.
                if (SignalManager == null)
                {
                    // A signal manager is created only when none exists yet. One that was already
                    // assigned is reused.
                    CreateMasterSignalManager(EventAggregator);
                }

                Initialize(this);
            }



            // The flag is set whatever path was taken, so later Open, Edit or NewDocument calls
            // skip creating the signal manager and calling Initialize(this).
            initialized = true;
        }

        private bool refreshPositionSettlements = true;

        public bool RefreshPositionSettlements
        {
            get { return refreshPositionSettlements; }
            set
            {
                // This flag is a helper and raises no change notification. Bindings will not see
                // updates to it.
                if (value != refreshPositionSettlements)
                {
                    // Uwaga : Właściwość nie powinna notyfikować zmian.
                    // Ma służyć jako zmienna pomocnicza.

                    refreshPositionSettlements = value;
                }
            }
        }
        /// <summary>
        /// Metoda zostanie wywołana przed edit
        /// </summary>
        protected virtual void OnBeforeEdit(ref bool canEdit)
        {
        }

        /// <summary>
        /// Metoda zostanie wywołana po edit
        /// </summary>
        protected virtual void OnAfterEdit()
        {
        }

        #region Otwieranie okien

        /// <summary>
        /// Metoda tworząca nowy dokument.
        /// </summary>
        /// <param name="documentParameters">Parametry dokumentu.</param>
        public override void NewDocument(NewDocumentParameters documentParameters = null)
        {
            Initialize();

            base.NewDocument(documentParameters);

            // A new document starts clean even though its initial values went through setters
            // marked for dirty checks.
            IsDirty = false; ;

        }

        #endregion

        private ILinkClient linkClient;
        /// <summary>
        /// Null until RegisterLinkClient is called, and cleared again on dispose.
        /// </summary>
        public override ILinkClient LinkClient => linkClient;

        public void RegisterLinkClient(ILinkClient client)
        {
            linkClient = client;
        }

        public virtual bool CanClose()
        {
            return true;
        }

        public override void ClosingFrame()
        {
            base.ClosingFrame();
        }

        /// <summary>
        /// Ustawia wartość JpkV7 na wartość początkową odczytaną z typu dokumentu.
        /// </summary>
        public void SetJpkV7InitialValue()
        {
            // With no document type, JpkV7 keeps its current value.
            if (DocumentType != null)
            {
                JpkV7 = DocumentType.JpkV7Initial;
            }
        }

        /// <summary>
        /// Mechanizm zdarzenia o zmianie typu dokumentu.
        /// </summary>
        protected virtual void OnDocumentTypeUpdate()
        {
            // A type change affects the Id, the series list and the currency flag, so each is
            // notified. JpkV7 is then reset to the new type's initial value, which overwrites any
            // value entered by hand.
            this.OnPropertyChanged(nameof(DocumentTypeId));
            this.OnPropertyChanged(nameof(DocumentType));
            this.OnPropertyChanged(nameof(DocumentNumerationsSource));
            this.OnPropertyChanged(nameof(IsCurrencyDocument));
            SetJpkV7InitialValue();
        }

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            // Disposal runs once. A second call finds IsDisposed set and does nothing.
            if (!IsDisposed == true)
            {
                base.Dispose(disposing);

                if (disposing)
                {
                    // Owned helpers are disposed only on explicit disposal. References are dropped
                    // in both cases.
                    _workingContext?.Dispose();
                    BasUpdate?.Dispose();
                }

                _workingContext = null;
                BasUpdate = null;
                linkClient = null;
                LayoutManagerViewModel = null;
                editCommand = null;
                saveCommnad = null;
                saveCommandSQLXML = null;
                issueCommandWithSQL = null;
                issueCommand = null;
                cancelCommand = null;
                keyLeftCommand = null;
                keyRightCommand = null;
                addManyItemsCommand = null;
            }
        }

        #endregion

        #region ICardIndexDetailsViewModel

        public int? DocumentId => Id;
        public Guid DocumentGuid => Guid;
        public DateTime? DocumentIssueDate => IssueDate;
        public DocumentBaseTypeEnum DocumentCategory => DocumentBaseType;

        #endregion

        /// <summary>
        /// Czy trwają czynności na oknie.
        /// </summary>
        private bool inProgress;
        public bool InProgress
        {
            get { return inProgress; }
            set
            {
                if (value != inProgress)
                {
                    inProgress = value;
                    // A foreground thread is treated as the UI thread and notifies directly. Only
                    // background threads go through the dispatcher.
                    if (!Thread.CurrentThread.IsBackground)
                    {
                        OnPropertyChanged(nameof(InProgress));
                        return;
                    }

                    // On a background thread the notification is queued to the UI dispatcher at
                    // Render priority, and Wait blocks until it has run. The new InProgress value
                    // therefore reaches the bindings before the worker thread goes on.
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(
                        new Action(() => OnPropertyChanged(nameof(InProgress))),
                        DispatcherPriority.Render).Wait();
                }
            }
        }

        /// <summary>
        /// Nazwa aktywnej cznności
        /// </summary>
        private string progressStatus;
        public string ProgressStatus
        {
            get { return progressStatus; }
            set
            {
                if (value != progressStatus)
                {
                    progressStatus = value;
                    if (!Thread.CurrentThread.IsBackground)
                    {
                        OnPropertyChanged(nameof(ProgressStatus));
                        return;
                    }

                    // Same as InProgress: from a background thread the change is sent to the UI
                    // dispatcher and waited on. This lets the status text refresh while a long
                    // operation is still running.
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(
                        new Action(() => OnPropertyChanged(nameof(ProgressStatus))),
                        DispatcherPriority.Render).Wait();
                }
            }
        }

        private string headerInfo = "Wprowadzanie nowego dokumentu";
        public string HeaderInfo
        {
            get { return headerInfo; }
            set
            {
                if (value != headerInfo)
                {
                    headerInfo = value;
                    OnPropertyChanged(nameof(HeaderInfo));
                }
            }
        }
    }
}
