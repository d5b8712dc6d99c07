/*
 * Abstract base for KSeF additional-settings screens that edit several setting rows at once. It
 * holds a list of KsefAdditionalSetting rows plus three maps keyed by setting type: the additional
 * fields offered, the field chosen, and the setting carrying a custom string. Edit unlocks the
 * form. Save asks derived classes whether saving is allowed, copies the chosen values into every
 * row, updates each row in the repository, then locks the form and reloads. Derived classes
 * provide the descriptions, selectors and classification Guids, and override LoadData to fill the
 * data.
 */
using Prism.Commands;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Wpf.ViewModel;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.DTO.AdditionalFields;
using PrilaDex.Handel.Interfaces.Repositories;
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    public abstract class KsefAdditionalSettingsMultiRowBaseViewModel : ViewModelBase
    {
        public DelegateCommand SaveCommand { get; }
        public DelegateCommand EditCommand { get; }
        public DelegateCommand CancelCommand { get; }

        protected readonly IKsefAdditionalSettingsRepository _ksefAdditionalSettingsRepository;
        protected readonly IAdditionalFieldsRepository _additionalFieldsRepository;
        protected readonly IProductLineInfo _productLineInfo;

        private List<KsefAdditionalSetting> _additionalSettings;
        private Dictionary<KsefAdditionalSettingsEnum, List<AdditionalField>> _additionalFieldsMap;
        private Dictionary<KsefAdditionalSettingsEnum, AdditionalField> _selectedAdditionalFieldsMap;
        private Dictionary<KsefAdditionalSettingsEnum, KsefAdditionalSetting> _selectedKsefAdditionalSettingMap;
        private bool _isReadOnly;
        private bool _isNotH50;
        protected readonly IShowMessage _showMessage;

        /// <summary>
        /// LoadData is virtual and is called from this constructor, so a derived override runs
        /// before the derived constructor body, when fields assigned there are still unset.
        /// </summary>
        protected KsefAdditionalSettingsMultiRowBaseViewModel(IKsefAdditionalSettingsRepository ksefAdditionalSettingsRepository,
            IAdditionalFieldsRepository additionalFieldsRepository, IProductLineInfo productLineInfo, IShowMessage showMessage)
        {
            _ksefAdditionalSettingsRepository = ksefAdditionalSettingsRepository;
            _additionalFieldsRepository = additionalFieldsRepository;
            _productLineInfo = productLineInfo;
            _showMessage = showMessage;

            IsReadOnly = true;
            // The product line and Releases.H50 are compared as ints, because they are separate
            // types. The result is fixed at construction.
            IsNotH50 = (int) _productLineInfo.ProductLine != (int) Releases.H50;

            SaveCommand = new DelegateCommand(SaveChanges);
            EditCommand = new DelegateCommand(() => { IsReadOnly = false; });
            CancelCommand = new DelegateCommand(CancelChanges);

            LoadData();
            // IsReadOnly is raised again after LoadData, so bindings see it together with the
            // freshly loaded data.
            OnPropertyChanged(nameof(IsReadOnly));
        }

        public abstract string MainDescription { get; }
        public abstract string AdditionalDescription { get; }
        public abstract Dictionary<KsefAdditionalSettingsEnum, object> SettingSelectors { get; }
        protected abstract Dictionary<(KsefAdditionalSettingsEnum, short), Guid> AdditionalFieldsClassificationGuids { get; }

        public List<KsefAdditionalSetting> AdditionalSettings
        {
            get => _additionalSettings;
            set
            {
                _additionalSettings = value;
                OnPropertyChanged(nameof(AdditionalSettings));
                // SettingSelectors is abstract and presumably built from the settings list, so it
                // is refreshed whenever a new list is assigned.
                OnPropertyChanged(nameof(SettingSelectors));
            }
        }

        public Dictionary<KsefAdditionalSettingsEnum, List<AdditionalField>> AdditionalFieldsMap
        {
            get => _additionalFieldsMap;
            set
            {
                _additionalFieldsMap = value;
                OnPropertyChanged(nameof(AdditionalFieldsMap));
            }
        }

        public Dictionary<KsefAdditionalSettingsEnum, AdditionalField> SelectedAdditionalFieldsMap
        {
            get => _selectedAdditionalFieldsMap;
            set
            {
                _selectedAdditionalFieldsMap = value;
                OnPropertyChanged(nameof(SelectedAdditionalFieldsMap));
            }
        }

        public Dictionary<KsefAdditionalSettingsEnum, KsefAdditionalSetting> SelectedKsefAdditionalSettingMap
        {
            get => _selectedKsefAdditionalSettingMap;
            set
            {
                _selectedKsefAdditionalSettingMap = value;
                OnPropertyChanged(nameof(SelectedKsefAdditionalSettingMap));
            }
        }

        public bool IsReadOnly
        {
            get => _isReadOnly;
            set
            {
                _isReadOnly = value;
                OnPropertyChanged(nameof(IsReadOnly));
                OnPropertyChanged(nameof(IsEditEnabled));
                // Changing the mode also refreshes IsEditEnabled, which is its inverse, and
                // IsNotH50, so controls bound to either one update together.
                OnPropertyChanged(nameof(IsNotH50));
            }
        }

        public bool IsNotH50
        {
            get => _isNotH50;
            set
            {
                _isNotH50 = value;
                OnPropertyChanged(nameof(IsNotH50));
            }
        }

        public bool IsEditEnabled => !IsReadOnly;

        /// <summary>
        /// Hook checked at the start of SaveChanges. The default always allows saving.
        /// </summary>
        protected virtual bool CanSaveChanges()
        {
            return true;
        }

        /// <summary>
        /// Hook that supplies the text shown when CanSaveChanges refuses; null or empty means the
        /// save is refused silently.
        /// </summary>
        protected virtual string GetSaveErrorMessage()
        {
            return null;
        }

        protected virtual void SaveChanges()
        {
            // A refused save returns before any row is written, and the form stays in edit mode.
            if (!CanSaveChanges())
            {
                var errorMessage = GetSaveErrorMessage();
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    _showMessage.ShowError(errorMessage, this);
                }
                return;
            }

            // AdditionalSettings must have been filled by LoadData; a null list throws here.
            foreach (var setting in AdditionalSettings)
            {
                // The row's SettingType is cast to the enum key for the lookup. When a key is
                // present but maps to null, SettingUserValue is set to null; when the key is
                // absent, the row keeps its old value.
                if (SelectedAdditionalFieldsMap != null &&
                    SelectedAdditionalFieldsMap.TryGetValue((KsefAdditionalSettingsEnum)setting.SettingType,
                        out var selectedAdditionalField))
                {
                    setting.SettingUserValue = selectedAdditionalField?.DimensionId;
                }

                // Only CustomStringUserValue is copied from the selected setting; the rest of that
                // object is ignored.
                if (SelectedKsefAdditionalSettingMap != null &&
                    SelectedKsefAdditionalSettingMap.TryGetValue((KsefAdditionalSettingsEnum)setting.SettingType,
                        out var selectedSetting))
                {
                    setting.CustomStringUserValue = selectedSetting.CustomStringUserValue;
                }

                // Each row is updated separately, one repository call per row, in list order.
                _ksefAdditionalSettingsRepository.Update(setting);
            }

            // The form is locked before reloading, so the reload runs in read-only mode, the same
            // as in CancelChanges.
            IsReadOnly = true;
            LoadData();
        }

        protected virtual void CancelChanges()
        {
            IsReadOnly = true;
            LoadData();
        }

        protected virtual void LoadData()
        {
            // The backing fields are assigned directly, so no change notifications are raised.
            // AdditionalSettings is not reset here. An override that fills the maps must raise
            // notifications itself.
            _additionalFieldsMap = new Dictionary<KsefAdditionalSettingsEnum, List<AdditionalField>>();
            _selectedAdditionalFieldsMap = new Dictionary<KsefAdditionalSettingsEnum, AdditionalField>();
            _selectedKsefAdditionalSettingMap = new Dictionary<KsefAdditionalSettingsEnum, KsefAdditionalSetting>();
        }
    }
}
