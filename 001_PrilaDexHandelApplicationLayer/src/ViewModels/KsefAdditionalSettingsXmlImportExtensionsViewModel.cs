/*
 * Settings panel that turns on user C# scripts run after a KSeF invoice import and lets the user
 * edit the script's definition. The mode is a short selector in the loaded record, shown both as
 * an enum and as an on/off flag. The script is edited through a customization viewer, which
 * returns a pending definition kept in _definitionSnapshot. Saving checks the user's permission,
 * validates the definition when the mode is on, commits and releases it, and calls Clear on the
 * execution service. Cancelling asks before dropping a pending definition. Entering edit mode is
 * gated by the same permission check.
 */
using Prism.Commands;
using PrilaDex.Common.Application.AdapterClasses;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Services;
using PrilaDex.Handel.Interfaces.Views;
using PrilaDex.Users.Interfaces.DTO;
using PrilaDex.Users.Interfaces.Repositories;
using PrilaDex.Users.Interfaces.Services;
using System;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    public class KsefAdditionalSettingsXmlImportExtensionsViewModel : KsefAdditionalSettingsBaseViewModel
    {
        private readonly IPermissionsRepository _permissionsRepository;
        private readonly ILoginService _loginService;
        private readonly ICustomizationViewer _customizationViewer;
        private readonly ICustomizationExecutionService _customizationExecutionService;
        private readonly IPopupUIService _popupUIService;

        /// <summary>
        /// Pending definition from the customization form; null means nothing has been edited since
        /// the last save or cancel. It is passed back to the form, so reopening it continues the
        /// same edit.
        /// </summary>
        private object _definitionSnapshot;

        public DelegateCommand EditCommand { get; }

        public KsefAdditionalSettingsXmlImportExtensionsViewModel(IKsefAdditionalSettingsRepository ksefAdditionalSettingsRepository, 
            IAdditionalFieldsRepository additionalFieldsRepository, 
            IShowMessage showMessage, 
            IPermissionsRepository permissionsRepository, 
            ILoginService loginService,
            ICustomizationViewer customizationViewer,
            ICustomizationExecutionService customizationExecutionService,
            IPopupUIService popupUIService)
            : base(ksefAdditionalSettingsRepository, additionalFieldsRepository, showMessage)
        {
            this._permissionsRepository = permissionsRepository;
            this._loginService = loginService;
            this._customizationViewer = customizationViewer;
            this._customizationExecutionService = customizationExecutionService;
            this._popupUIService = popupUIService;
            this._definitionSnapshot = null;

            // Prism calls the admin check each time the command's CanExecute is queried, so
            // defining the script is available only to administrators.
            DefineXmlImportExtensionsCommand = new DelegateCommand(DefineXmlImportExtensions, () => _permissionsRepository.IsAdmin);
            // Leaves read-only only when HasAccess passes; otherwise the error popup from
            // HasAccess is shown.
            EditCommand = new DelegateCommand(() => { if (HasAccess()) { IsReadOnly = false; } });
        }

        protected override KsefAdditionalSettingsEnum SettingType => KsefAdditionalSettingsEnum.KSEF_XML_IMPORT_EXTENSIONS;

        protected override Guid AdditionalFieldsClasificationGuid => Guid.Empty;

        protected override Guid AdditionalFieldsClasificationGuid2 => Guid.Empty;

        public override string MainDescription => "Programistyczne modyfikacje importu XML KSeF";
        public override string AdditionalDescription =>
            $"Programistyczne modyfikacje importu dokumentów KSeF umożliwiają wprowadzenie własnej logiki w procesie tworzenia dokumentów na podstawie zaimportowanych danych. Zdefiniowany kod C# (skrypt) jest wykonywany każdorazowo po zakończeniu importu faktury zakupu z Symfonii KSeF lub z pliku, co pozwala na dynamiczne dostosowanie danych do indywidualnych wymagań biznesowych. Modyfikacje działają w sposób automatyczny i są integralną częścią procesu importu dokumentu.{Environment.NewLine}" +
            $"Kod uruchamiany jest po zakończeniu standardowego procesu importu dokumentu przez system. Oznacza to, że otrzymuje on zarówno dane źródłowe pochodzące z KSeF lub pliku, jak i w pełni utworzony dokument w systemie, który może zostać następnie zmodyfikowany. Dzięki temu możliwe jest uzupełnianie danych, ich modyfikacja lub nadpisanie zgodnie z własnymi regułami biznesowymi.{Environment.NewLine}" +
            $"Należy pamiętać, że zastosowanie modyfikacji może wpłynąć na czas przetwarzania importowanych dokumentów, w szczególności przy pierwszym użyciu, gdy wykonywana jest kompilacja kodu. Ponieważ skrypt ma możliwość zmiany zarówno danych importowanych, jak i utworzonego dokumentu, jego nieprawidłowa implementacja może prowadzić do nieoczekiwanych rezultatów. Kod otrzymuje dane wejściowe oraz utworzony dokument i zwraca ich zmodyfikowaną wersję, która jest następnie zapisywana w systemie.{Environment.NewLine}" +
            $"Włączenie modyfikacji może wpłynąć na wydłużenie czasu importu dokumentów. Dodatkowy czas wynika z konieczności wykonania zdefiniowanego kodu oraz zakresu przetwarzanych danych. Wpływ ten zależy od złożoności zastosowanych modyfikacji oraz liczby importowanych dokumentów.";

        /// <summary>
        /// The getter returns the raw short boxed as an object. The setter expects a
        /// KSefXmlImportExtensionsModeEnum value and notifies both the enum view and the flag view.
        /// </summary>
        public override object SettingSelector 
        {
            get => AdditionalSetting.SettingSelector;
            set 
            {
                AdditionalSetting.SettingSelector = (short)(KSefXmlImportExtensionsModeEnum)value;
                OnPropertyChanged(nameof(SettingSelectorEnum));
                OnPropertyChanged(nameof(IsXmlImportExtensionsModeEnabled));
            }
        }

        public KSefXmlImportExtensionsModeEnum SettingSelectorEnum
        {
            get => (KSefXmlImportExtensionsModeEnum)SettingSelector;
            set => SettingSelector = value;
        }

        /// <summary>
        /// Commits the pending definition when saveChanges is true, then always releases it through
        /// CancelDefinition and clears the snapshot. With no pending definition it does nothing.
        /// </summary>
        public void EndEdit(bool saveChanges)
        {
            if (_definitionSnapshot != null)
            {
                if (saveChanges)
                {
                    _customizationViewer.UpdateDefinition(_definitionSnapshot);
                }
                _customizationViewer.CancelDefinition(_definitionSnapshot);
                _definitionSnapshot = null;
            }
        }

        private bool HasAccess()
        {
            // The current user must be granted the operation id below; otherwise an error popup is
            // shown and access is refused.
            if (!_permissionsRepository.VerifyAccess(_loginService.CurrentUser, new OperationId("HMF2254")))
            {
                _popupUIService.ShowError("Użytkownik nie ma prawa tworzenie i modyfikacji kodu dla KSeF.", null);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Saving is refused when the user lacks access or when any call throws, and the exception
        /// message is then shown. When the mode is on, CanUseDefinition is called before the
        /// commit; its return value is not used, so only an exception from it stops the save. On
        /// success the definition is committed here and Clear is called for the KSeF XML import
        /// type.
        /// </summary>
        protected override bool CanSaveChanges()
        {
            try
            {
                if (!HasAccess()) { return false; }

                if (IsXmlImportExtensionsModeEnabled)
                {
                    _customizationViewer.CanUseDefinition(CustomizationType.KSeFXmlImport, _definitionSnapshot);
                }

                EndEdit(true);

                _customizationExecutionService.Clear(CustomizationType.KSeFXmlImport);
                return true;
            }
            catch(Exception e)
            {
                _popupUIService.ShowError(e.Message, null);
                return false;
            }
        }

        /// <summary>
        /// When a definition is pending, the user is asked to confirm. Any answer other than Yes
        /// returns at once and leaves both the edits and edit mode as they are. After a confirmed
        /// drop, or after an error has been shown, the base cancel runs and the mode views are
        /// notified.
        /// </summary>
        protected override void CancelChanges()
        {
            try
            {
                if (_definitionSnapshot != null)
                {
                    if (_popupUIService.ShowQuestion("Definicja została zmodyfikowana. Czy chcesz kontynuować?", null) != MessageResult.Yes) { return; }
                    EndEdit(false);
                }
            }
            catch(Exception e)
            {
                _popupUIService.ShowError(e.Message, null);
            }

            base.CancelChanges();
            OnPropertyChanged(nameof(SettingSelector));
            OnPropertyChanged(nameof(SettingSelectorEnum));
            OnPropertyChanged(nameof(IsXmlImportExtensionsModeEnabled));
        }

        public bool IsXmlImportExtensionsModeEnabled 
        {
            // The mode counts as enabled for any value other than NOT_SET.
            get => AdditionalSetting.SettingSelector != (short)KSefXmlImportExtensionsModeEnum.NOT_SET;
            set
            {
                // Turning it on always selects MODIFY_AFTER_IMPORT; turning it off stores NOT_SET.
                SettingSelector = value ? KSefXmlImportExtensionsModeEnum.MODIFY_AFTER_IMPORT : KSefXmlImportExtensionsModeEnum.NOT_SET;
                OnPropertyChanged(nameof(SettingSelectorEnum));
                OnPropertyChanged(nameof(IsXmlImportExtensionsModeEnabled));
            }
        }

        public DelegateCommand DefineXmlImportExtensionsCommand { get; }
        private void DefineXmlImportExtensions()
        {
            try
            {
                // The form receives the current snapshot and its return value replaces it, so a
                // null return leaves nothing pending.
                _definitionSnapshot = _customizationViewer.ShowCustomizationForm(CustomizationType.KSeFXmlImport, _definitionSnapshot);
            }
            catch(Exception e)
            {
                // An error from the form is shown, and the previous snapshot is kept because the
                // assignment never happens.
                _popupUIService.ShowError(e.Message, null);
            }
        }
    }
}
