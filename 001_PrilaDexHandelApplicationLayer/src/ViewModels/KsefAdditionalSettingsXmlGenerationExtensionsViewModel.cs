/*
 * Switches a user C# script that modifies KSeF XML generation data on, off or into a protected
 * mode, and manages editing that script's definition. The mode is stored as a short in the
 * inherited AdditionalSetting and is also exposed as two booleans, one for on/off and one for
 * protected areas. The definition is edited through ICustomizationViewer:
 * DefineXmlGenerationExtensions opens the form and keeps the returned object in
 * _definitionSnapshot, CanSaveChanges validates and commits it, and CancelChanges discards it
 * through EndEdit(false). Editing and saving both require the right checked by HasAccess, and
 * opening the definition form requires an admin.
 */
using Prism.Commands;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Services;
using PrilaDex.Handel.Interfaces.Views;
using PrilaDex.Users.Interfaces;
using PrilaDex.Users.Interfaces.DTO;
using PrilaDex.Users.Interfaces.Repositories;
using PrilaDex.Users.Interfaces.Services;
using System;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    public class KsefAdditionalSettingsXmlGenerationExtensionsViewModel : KsefAdditionalSettingsBaseViewModel
    {
        private readonly IPermissionsRepository _permissionsRepository;
        private readonly ILoginService _loginService;
        private readonly ICustomizationViewer _customizationViewer;
        private readonly ICustomizationExecutionService _customizationExecutionService;
        private readonly IPopupUIService _popupUIService;

        /// <summary>
        /// The definition object being edited: null when no edit is pending, otherwise whatever
        /// ShowCustomizationForm last returned. It is passed back into that form, so repeated opens
        /// continue the same edit, and EndEdit resets it to null.
        /// </summary>
        private object _definitionSnapshot;

        public DelegateCommand DefineXmlGenerationExtensionsCommand { get; }
        public DelegateCommand EditCommand { get; }

        public KsefAdditionalSettingsXmlGenerationExtensionsViewModel(
            IKsefAdditionalSettingsRepository ksefAdditionalSettingsRepository,
            IAdditionalFieldsRepository additionalFieldsRepository,
            IShowMessage showMessage,
            IPermissionsRepository permissionsRepository,
            ILoginService loginService,
            ICustomizationViewer customizationViewer, 
            ICustomizationExecutionService customizationExecutionService,
            IPopupUIService popupUIService) : base(ksefAdditionalSettingsRepository, additionalFieldsRepository, showMessage)
        {
            this._permissionsRepository = permissionsRepository;
            this._loginService = loginService;
            this._customizationViewer = customizationViewer;
            this._customizationExecutionService = customizationExecutionService;
            this._popupUIService = popupUIService;
            this._definitionSnapshot = null;

            // The admin check is evaluated each time the command's CanExecute is queried, not once
            // at construction.
            DefineXmlGenerationExtensionsCommand = new DelegateCommand(DefineXmlGenerationExtensions, () => _permissionsRepository.IsAdmin);
            // Edit mode is entered only when HasAccess passes; otherwise HasAccess has already
            // shown the error and IsReadOnly stays unchanged.
            EditCommand = new DelegateCommand(() => {
                if (HasAccess())
                {
                    IsReadOnly = false;
                }
            });
        }

        #region Base

        protected override KsefAdditionalSettingsEnum SettingType
        {
            get { return KsefAdditionalSettingsEnum.XmlGenerationExtensions; }
        }

        protected override Guid AdditionalFieldsClasificationGuid
        {
            get { return Guid.Empty; }
        }

        protected override Guid AdditionalFieldsClasificationGuid2
        {
            get { return Guid.Empty; }
        }

        public override string MainDescription { get { return "Programistyczne modyfikacje generowania XML KSeF"; } }

        public override string AdditionalDescription
        {
            get
            {
                return
                    $"Programistyczne modyfikacje generowania XML KSeF umożliwiają wprowadzenie własnej logiki w procesie tworzenia dokumentów XML zgodnych z KSeF. Zdefiniowany kod C# (skrypt) jest wykonywany każdorazowo podczas generowania XML KSeF, co pozwala na dynamiczne dostosowanie danych do indywidualnych wymagań biznesowych. Modyfikacje działają w sposób automatyczny i są integralną częścią procesu generowania dokumentu.{Environment.NewLine}Kod uruchamiany jest po zakończeniu standardowego procesu przygotowania danych KSeF przez system. Oznacza to, że otrzymuje on w pełni wygenerowany obiekt danych, który może zostać następnie zmodyfikowany przed finalną serializacją do XML. Dzięki temu możliwe jest zarówno uzupełnianie danych, jak i ich modyfikacja lub nadpisanie zgodnie z własnymi regułami.{Environment.NewLine}Należy pamiętać, że zastosowanie modyfikacji może wpłynąć na czas generowania dokumentu, w szczególności przy pierwszym użyciu, gdy wykonywana jest kompilacja kodu. Dodatkowo, ponieważ skrypt ma możliwość zmiany danych wygenerowanych przez system, jego nieprawidłowa implementacja może prowadzić do nieoczekiwanych rezultatów. Kod otrzymuje obiekt danych KSeF jako wejście i zwraca jego zmodyfikowaną wersję, która jest następnie wykorzystywana do utworzenia końcowego dokumentu XML.{Environment.NewLine}System zawsze rejestruje wszystkie modyfikacje danych w celu zapewnienia pełnego audytu wprowadzanych zmian. Dodatkowo, w zależności od konfiguracji, może blokować zmiany w wybranych, chronionych obszarach danych. Mechanizm ten pozwala zachować równowagę pomiędzy elastycznością modyfikacji a bezpieczeństwem i spójnością danych generowanych w procesie KSeF. Włączenie modyfikacji może wpłynąć na wydłużenie czasu generowania danych XML KSeF. Dodatkowy czas wynika z konieczności analizy i rejestrowania wprowadzanych modyfikacji oraz – w przypadku aktywnej blokady – weryfikacji zgodności danych z obszarami objętymi ochroną. Wpływ ten zależy od zakresu przetwarzanych danych oraz złożoności zastosowanych modyfikacji.";
            }
        }

        /// <summary>
        /// The getter returns the raw stored short, not an enum as the other settings pages do. The
        /// setter stores the mode and announces the enum view and both boolean views, since all
        /// three are computed from the same short.
        /// </summary>
        public override object SettingSelector
        {
            get { return AdditionalSetting.SettingSelector; }
            set 
            {
                AdditionalSetting.SettingSelector = (short)(KSefXmlGenerationExtensionsModeEnum)value;
                OnPropertyChanged(nameof(SettingSelectorEnum));
                OnPropertyChanged(nameof(IsXmlGenerationExtensionsModeEnabled));
                OnPropertyChanged(nameof(IsProtectedAreasEnabled));
            }
        }

        public KSefXmlGenerationExtensionsModeEnum SettingSelectorEnum
        {
            get { return (KSefXmlGenerationExtensionsModeEnum)SettingSelector; }
            set { SettingSelector = value; }
        }

        #endregion Base

        /// <summary>
        /// Finishes a pending definition edit. With saveChanges the snapshot is first written
        /// through UpdateDefinition; CancelDefinition is then called in both cases and the snapshot
        /// cleared. Without a snapshot it does nothing, so a second call in a row has no effect.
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

        /// <summary>
        /// Checks the current user's right for a fixed operation id and shows an error popup on
        /// refusal, so callers only need to act on the returned boolean.
        /// </summary>
        private bool HasAccess()
        {
            if (!_permissionsRepository.VerifyAccess(_loginService.CurrentUser, new OperationId("HMF2254")))
            {
                _popupUIService.ShowError("Użytkownik nie ma prawa tworzenie i modyfikacji kodu dla KSeF.");
                return false;
            }

            return true;
        }

        #region Base

        /// <summary>
        /// Besides deciding whether saving may go ahead, this has effects. When the mode is not
        /// Off, CanUseDefinition is asked to accept the pending snapshot. The snapshot is then
        /// committed through EndEdit(true), and _customizationExecutionService.Clear is called for
        /// KSeFXmlGeneration. Any exception from these steps is shown and the result becomes false;
        /// an exception from Clear comes after EndEdit has already committed.
        /// </summary>
        protected override bool CanSaveChanges()
        {
            try
            {
                if (!HasAccess())
                {
                    return false;
                }

                if (IsXmlGenerationExtensionsModeEnabled)
                {
                    _customizationViewer.CanUseDefinition(CustomizationType.KSeFXmlGeneration, _definitionSnapshot);
                }
                EndEdit(saveChanges: true);
                _customizationExecutionService.Clear(CustomizationType.KSeFXmlGeneration);

                return true;
            }
            catch (Exception exc)
            {
                _popupUIService.ShowError(exc.Message);

                return false;
            }
        }

        /// <summary>
        /// With a pending edit the user is asked to confirm. Any answer other than Yes returns at
        /// once and skips the base cancel, so both the setting and the snapshot stay as they are.
        /// On Yes the snapshot is discarded through EndEdit(false). An exception there is shown,
        /// and the base cancel still runs afterwards.
        /// </summary>
        protected override void CancelChanges()
        {
            try
            {
                if (_definitionSnapshot != null)
                {
                    if (_popupUIService.ShowQuestion("Definicja została zmodyfikowana. Czy chcesz kontynuować?") != MessageResult.Yes)
                    {
                        return;
                    }

                    EndEdit(saveChanges: false);
                }
            }
            catch (Exception exc)
            {
                _popupUIService.ShowError(exc.Message);
            }

            base.CancelChanges();

            OnPropertyChanged(nameof(SettingSelector));
            OnPropertyChanged(nameof(SettingSelectorEnum));
            OnPropertyChanged(nameof(IsXmlGenerationExtensionsModeEnabled));
        }
        #endregion Base

        /// <summary>
        /// True for On and OnAndProtected. Setting true stores On, so turning the mode off and on
        /// again drops protection; setting false stores Off.
        /// </summary>
        public bool IsXmlGenerationExtensionsModeEnabled
        {
            get { return AdditionalSetting.SettingSelector != (short)KSefXmlGenerationExtensionsModeEnum.Off; }
            set
            {
                SettingSelector = value ? KSefXmlGenerationExtensionsModeEnum.On : KSefXmlGenerationExtensionsModeEnum.Off;
                OnPropertyChanged(nameof(SettingSelectorEnum));
                OnPropertyChanged(nameof(IsXmlGenerationExtensionsModeEnabled));
            }
        }

        /// <summary>
        /// True only for OnAndProtected. Clearing it stores On rather than Off, so the script stays
        /// enabled: OnAndProtected set to false becomes On, and
        /// IsXmlGenerationExtensionsModeEnabled stays true.
        /// </summary>
        public bool IsProtectedAreasEnabled
        {
            get { return KSefXmlGenerationExtensionsModeEnum.OnAndProtected == (KSefXmlGenerationExtensionsModeEnum)AdditionalSetting.SettingSelector; }
            set
            {
                SettingSelector = value ? KSefXmlGenerationExtensionsModeEnum.OnAndProtected : KSefXmlGenerationExtensionsModeEnum.On;
                OnPropertyChanged(nameof(SettingSelectorEnum));
                OnPropertyChanged(nameof(IsProtectedAreasEnabled));
            }
        }

        /// <summary>
        /// Opens the customization form for KSeFXmlGeneration with the current snapshot, which is
        /// null on the first open, and keeps what the form returns. If the form throws, the error
        /// is shown and the previous snapshot stays.
        /// </summary>
        private void DefineXmlGenerationExtensions()
        {
            try
            {
                _definitionSnapshot = _customizationViewer.ShowCustomizationForm(CustomizationType.KSeFXmlGeneration, _definitionSnapshot);
            }
            catch (Exception exc)
            {
                _popupUIService.ShowError(exc.Message);
            }
        }
    }
}
