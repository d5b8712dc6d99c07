/*
 * Base view model for a KSeF setting that is edited by choosing up to two entries from lists of
 * custom user fields. Construction starts in read-only mode and calls LoadData. LoadData fetches
 * the setting record by SettingType, fills both lists from the abstract GetUserFields methods,
 * puts a blank entry with Index 0 at the front and selects the entries that match the stored
 * values. Edit clears read-only. Save runs the CanSaveChanges check, writes the selected indexes
 * back into the record, updates it through the repository and returns to read-only. Cancel returns
 * to read-only and reloads, which drops any unsaved choices.
 */
using System;
using System.Collections.Generic;
using Prism.Commands;
using PrilaDex.Common.Application.AdapterClasses;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Wpf.ViewModel;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Repositories;
namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    public abstract class KsefAdditionalSettingsCustomValueUserBaseViewModel : ViewModelBase
    {
        protected readonly IKsefAdditionalSettingsRepository _ksefAdditionalSettingsRepository;
        protected readonly IShowMessage _showMessage;

        public abstract string MainDescription { get; }
        public abstract string AdditionalDescription { get; }
        public abstract object SettingSelector { get; set; }
        protected abstract KsefAdditionalSettingsEnum SettingType { get; }
        private KsefAdditionalSetting _additionalSetting;
        /// <summary>
        /// Setting the record also notifies SettingSelector, because derived selectors read through
        /// this record.
        /// </summary>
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

        public DelegateCommand SaveCommand { get; }
        public DelegateCommand EditCommand { get; }
        public DelegateCommand CancelCommand { get; }

        private List<CustomValueUserField> _additionalFields;
        /// <summary>
        /// The setter raises no notification; LoadData raises it once the blank entry has been
        /// inserted.
        /// </summary>
        public List<CustomValueUserField> AdditionalFields
        {
            get => _additionalFields;
            set { _additionalFields = value; }
        }
        private CustomValueUserField _selectedAdditionalField;
        public virtual CustomValueUserField SelectedAdditionalField
        {
            get => _selectedAdditionalField;
            set
            {
                // Index 0 is the blank placeholder, so picking it stores null. For example,
                // choosing the blank row and then saving writes null to SettingUserValue. A null
                // value also stays null.
                _selectedAdditionalField = value?.Index != 0 ? value : null;
                OnPropertyChanged();
            }
        }

        private List<CustomValueUserField> _additionalFields2;
        public List<CustomValueUserField> AdditionalFields2
        {
            get => _additionalFields2;
            set { _additionalFields2 = value; }
        }
        private CustomValueUserField _selectedAdditionalField2;
        public virtual CustomValueUserField SelectedAdditionalField2
        {
            get => _selectedAdditionalField2;
            set
            {
                _selectedAdditionalField2 = value?.Index != 0 ? value : null;
                OnPropertyChanged();
            }
        }

        private bool _isReadOnly;
        public bool IsReadOnly
        {
            get => _isReadOnly;
            set
            {
                _isReadOnly = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsEditEnabled));
            }
        }
        /// <summary>
        /// Inverse of IsReadOnly, notified from that property's setter.
        /// </summary>
        public bool IsEditEnabled => !IsReadOnly;

        protected KsefAdditionalSettingsCustomValueUserBaseViewModel(IKsefAdditionalSettingsRepository ksefAdditionalSettingsRepository,
            IShowMessage showMessage
        )
        {
            _ksefAdditionalSettingsRepository = ksefAdditionalSettingsRepository;
            _showMessage = showMessage;

            // Starts read-only, so the fields stay locked until EditCommand runs.
            IsReadOnly = true;
            SaveCommand = new DelegateCommand(SaveChanges);
            EditCommand = new DelegateCommand(() => { IsReadOnly = false; });
            CancelCommand = new DelegateCommand(CancelChanges);

            // LoadData is virtual and runs here, from the constructor, before the body of any
            // derived constructor.
            LoadData();
            OnPropertyChanged(nameof(IsReadOnly));
        }

        protected virtual bool CanSaveChanges()
        {
            return true;
        }
        protected virtual string GetSaveErrorMessage()
        {
            return null;
        }

        /// <summary>
        /// When CanSaveChanges refuses, the message from GetSaveErrorMessage is shown if it is not
        /// empty, nothing is written and the panel stays editable.
        /// </summary>
        protected virtual void SaveChanges()
        {
            if (!CanSaveChanges())
            {
                var msg = GetSaveErrorMessage();
                if (!String.IsNullOrEmpty(msg))
                {
                    _showMessage.ShowError(msg, this);
                }
                return;
            }

            // The stored value is the Index of the chosen field, or null when nothing or the blank
            // entry is selected.
            AdditionalSetting.SettingUserValue = SelectedAdditionalField?.Index;
            AdditionalSetting.SettingUserValue2 = SelectedAdditionalField2?.Index;

            _ksefAdditionalSettingsRepository.Update(AdditionalSetting);

            IsReadOnly = true;
        }

        protected virtual void CancelChanges()
        {
            IsReadOnly = true;
            // Reloading from the repository discards the edits made to the in-memory record and to
            // the selections.
            LoadData();
        }

        protected abstract List<CustomValueUserField> GetUserFields();
        protected abstract List<CustomValueUserField> GetUserFields2();

        protected virtual void LoadData()
        {
            AdditionalSetting = _ksefAdditionalSettingsRepository.GetBySettingType(SettingType);
            AdditionalFields = GetUserFields();
            AdditionalFields2 = GetUserFields2();

            // The blank entry lets the user clear a choice. A list that comes back null gets no
            // blank entry.
            AdditionalFields?.Insert(0, new CustomValueUserField() { Index = 0, Value = "" });
            AdditionalFields2?.Insert(0, new CustomValueUserField() { Index = 0, Value = "" });

            // Both selections are restored only when the first stored value is present; otherwise
            // both are cleared, even if SettingUserValue2 holds a value. A stored index that is
            // not in the list makes Find return null, so nothing is selected.
            if (AdditionalSetting?.SettingUserValue != null)
            {
                SelectedAdditionalField = AdditionalFields.Find(x => x.Index == AdditionalSetting.SettingUserValue);
                SelectedAdditionalField2 = AdditionalFields2.Find(x => x.Index == AdditionalSetting.SettingUserValue2);
            }
            else
            {
                SelectedAdditionalField = null;
                SelectedAdditionalField2 = null;
            }

            // The list setters raise no notification, so it is raised here once both lists are
            // complete.
            OnPropertyChanged(nameof(AdditionalFields));
            OnPropertyChanged(nameof(AdditionalFields2));
        }

        /// <summary>
        /// One entry in a choice list: Index is the number persisted in the setting, and Value is
        /// its text.
        /// </summary>
        public class CustomValueUserField
        {
            public int Index { get; set; }
            public string Value { get; set; }
        }
    }
}
