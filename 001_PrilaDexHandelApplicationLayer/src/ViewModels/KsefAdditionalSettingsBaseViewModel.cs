/*
 * Runs the edit workflow for one KSeF additional setting record: load it with up to two
 * additional-field pickers, let the user edit, then save or cancel. LoadData fetches the record
 * for the subclass's SettingType and fills each field list from its classification, adding a blank
 * first entry. It then selects the entries that match the stored dimension IDs and calls the
 * LoadAdditionalData hook. Edit clears IsReadOnly. Save checks CanSaveChanges, runs
 * ExecuteBeforeSaveData, writes the selected IDs into the record, updates it and returns to
 * read-only, while Cancel returns to read-only and reloads.
 */
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Wpf.ViewModel;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.DTO.AdditionalFields;
using PrilaDex.Handel.Interfaces.Repositories;
using Prism.Commands;
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    /// <summary>
    /// Subclasses supply the setting type, the two field classifications, the selector and the
    /// texts, and can hook into loading, saving and read-only changes.
    /// </summary>
    public abstract class KsefAdditionalSettingsBaseViewModel : ViewModelBase
    {
        protected readonly IKsefAdditionalSettingsRepository _ksefAdditionalSettingsRepository;
        protected readonly IAdditionalFieldsRepository _additionalFieldsRepository;
        protected readonly IShowMessage _showMessage;
        /// <summary>
        /// Replaced on each load; SaveChanges writes the selected dimension IDs into it before
        /// passing it to Update.
        /// </summary>
        private KsefAdditionalSetting _additionalSetting;
        /// <summary>
        /// The list setters raise no notification; LoadData announces the lists once loading is
        /// done.
        /// </summary>
        private List<AdditionalField> _additionalFields;
        private AdditionalField _selectedAdditionalField;
        private List<AdditionalField> _additionalFields2;
        private AdditionalField _selectedAdditionalField2;
        private bool _isReadOnly;

        public abstract string MainDescription { get; }
        public abstract string AdditionalDescription { get; }

        /// <summary>
        /// Each subclass gives it a type; the AdditionalSetting setter announces it because its
        /// value comes from the record.
        /// </summary>
        public abstract object SettingSelector { get; set; }

        protected KsefAdditionalSettingsBaseViewModel(IKsefAdditionalSettingsRepository ksefAdditionalSettingsRepository, IAdditionalFieldsRepository additionalFieldsRepository, IShowMessage showMessage)
        {
            _ksefAdditionalSettingsRepository = ksefAdditionalSettingsRepository;
            _additionalFieldsRepository = additionalFieldsRepository;
            _showMessage = showMessage;

            // The setter runs ExecuteAfterReadOnlyChanged here, before the commands exist or any
            // data is loaded.
            IsReadOnly = true;

            SaveCommand = new DelegateCommand(SaveChanges);
            // Edit only unlocks the form and reloads nothing, so dropping edits depends on Cancel
            // reloading.
            EditCommand = new DelegateCommand(() => IsReadOnly = false);
            CancelCommand = new DelegateCommand(CancelChanges);

            // LoadData is virtual and runs inside this constructor, so subclass overrides of it
            // and of LoadAdditionalData run before the subclass constructor body.
            LoadData();

            OnPropertyChanged(nameof(IsReadOnly));
        }

        public KsefAdditionalSetting AdditionalSetting
        {
            get => _additionalSetting;
            set
            {
                _additionalSetting = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(SettingSelector));
            }
        }

        public List<AdditionalField> AdditionalFields { get => _additionalFields; set => _additionalFields = value; }

        public AdditionalField SelectedAdditionalField
        {
            get => _selectedAdditionalField;
            set
            {
                // The blank placeholder maps to null: a value with DimensionId 0 is stored as
                // null, a null value stays null, and any other entry is kept.
                _selectedAdditionalField = value?.DimensionId != 0 ? value : null;
                OnPropertyChanged();
            }
        }

        public List<AdditionalField> AdditionalFields2 { get => _additionalFields2; set => _additionalFields2 = value; }

        public AdditionalField SelectedAdditionalField2
        {
            get => _selectedAdditionalField2;
            set
            {
                _selectedAdditionalField2 = value?.DimensionId != 0 ? value : null;
                OnPropertyChanged();
            }
        }

        protected abstract KsefAdditionalSettingsEnum SettingType { get; }

        protected abstract Guid AdditionalFieldsClasificationGuid { get; }
        protected abstract Guid AdditionalFieldsClasificationGuid2 { get; }

        public DelegateCommand SaveCommand { get; }
        public DelegateCommand EditCommand { get; }
        public DelegateCommand CancelCommand { get; }

        public bool IsReadOnly
        {
            get => _isReadOnly;
            set
            {
                _isReadOnly = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsEditEnabled));
                // Raised on every assignment, including assignments of an unchanged value.
                ExecuteAfterReadOnlyChanged();
            }
        }

        public bool IsEditEnabled => !IsReadOnly;

        protected virtual bool CanSaveChanges()
        {
            return true;
        }

        protected virtual string GetSaveErrorMessage()
        {
            return null;
        }

        /// <summary>
        /// On a failed check nothing is written and the form stays editable. The error shows only
        /// when GetSaveErrorMessage returns non-empty text, and the default null shows nothing.
        /// </summary>
        protected virtual void SaveChanges()
        {
            if (!CanSaveChanges())
            {
                var message = GetSaveErrorMessage();
                if (!string.IsNullOrEmpty(message))
                {
                    _showMessage.ShowError(message, this);
                }
                return;
            }

            ExecuteBeforeSaveData();

            // An empty pick stores null and clears the stored ID; ExecuteBeforeSaveData has
            // already had its chance to change the picks.
            AdditionalSetting.SettingUserValue = SelectedAdditionalField?.DimensionId;
            AdditionalSetting.SettingUserValue2 = SelectedAdditionalField2?.DimensionId;

            _ksefAdditionalSettingsRepository.Update(AdditionalSetting);
            // If Update throws, this line is skipped and the form stays editable.
            IsReadOnly = true;
        }

        protected virtual void ExecuteAfterReadOnlyChanged()
        {
        }

        protected virtual void CancelChanges()
        {
            // Reloading from the repository discards unsaved picks and the selector value held on
            // the record.
            IsReadOnly = true;
            this.LoadData();
        }

        protected virtual void LoadAdditionalData()
        {

        }

        protected virtual void ExecuteBeforeSaveData()
        {

        }

        protected virtual void LoadData()
        {
            AdditionalSetting = _ksefAdditionalSettingsRepository.GetBySettingType(SettingType);

            // An empty classification GUID means no list for that picker; the selection is
            // cleared, and the list keeps whatever it held.
            if (AdditionalFieldsClasificationGuid != Guid.Empty)
            {
                this.AdditionalFields = _additionalFieldsRepository.GetFields(AdditionalFieldsClasificationGuid, true);
                // The blank entry lets the user pick nothing; the selected-field setters turn it
                // into null.
                this.AdditionalFields?.Insert(0, new TextField() { Label = "", DimensionId = 0 });
                // If no ID is stored, the current selection is left untouched; if an ID is stored
                // but no field has it, Find returns null.
                if (this.AdditionalSetting?.SettingUserValue != null)
                {
                    SelectedAdditionalField = this.AdditionalFields.Find(x => x.DimensionId == AdditionalSetting.SettingUserValue);
                }
            }
            else
            {
                SelectedAdditionalField = null;
            }

            if (AdditionalFieldsClasificationGuid2 != Guid.Empty)
            {
                this.AdditionalFields2 = _additionalFieldsRepository.GetFields(AdditionalFieldsClasificationGuid2, true);
                this.AdditionalFields2?.Insert(0, new TextField() { Label = "", DimensionId = 0 });
                if (this.AdditionalSetting?.SettingUserValue2 != null)
                {
                    SelectedAdditionalField2 = this.AdditionalFields2.Find(x => x.DimensionId == AdditionalSetting.SettingUserValue2);
                }
            }
            else
            {
                SelectedAdditionalField2 = null;
            }


            // The hook runs after both base lists are set but before the notifications below.
            LoadAdditionalData();

            OnPropertyChanged(nameof(AdditionalFields));
            OnPropertyChanged(nameof(AdditionalFields2));
            OnPropertyChanged(nameof(SelectedAdditionalField));
            OnPropertyChanged(nameof(SelectedAdditionalField2));
        }
    }
}
