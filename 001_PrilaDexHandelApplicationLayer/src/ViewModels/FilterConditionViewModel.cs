/*
 * Lets the user choose a product filter condition that is kept in the settings repository under a
 * fixed key. The stored value is read once when the view model is built. Apply shows a notice that
 * the change takes effect after logging in again, then stores the enum name as a string.
 */
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Wpf.ViewModel;
using System;
using Prism.Commands;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    public class FilterConditionViewModel : ViewModelBase
    {
        /// <summary>
        /// The same key is used for reading and for saving, so both must stay in step with whatever
        /// reads this setting after login.
        /// </summary>
        private const string ProductFilterConditionSettingsKeyName = "ProductFilterCondition";
        private readonly ISettingsRepository settingsRepository;
        private readonly IShowMessage showMessageService;
        private FilterCondition filterCondition;

        public DelegateCommand ApplyCommand { get; private set; }

        public FilterConditionViewModel(
            ISettingsRepository settingsRepository,
            IShowMessage showMessageService)
        {
            this.settingsRepository = settingsRepository;
            this.showMessageService = showMessageService;

            // The command can always run, so Apply is never disabled by the view.
            ApplyCommand = new DelegateCommand(
                Apply,
                () => true);
            Set();
        }

        private void Set()
        {
            string filterConditionValueStr;
            // If no value is stored (null or empty), filterCondition keeps the enum's default
            // (zero) value; a stored string that is not a member name makes Enum.Parse throw.
            settingsRepository.ReadSettings(ProductFilterConditionSettingsKeyName, out filterConditionValueStr);
            if (!string.IsNullOrEmpty(filterConditionValueStr))
            {
                filterCondition = (FilterCondition)Enum.Parse(typeof(FilterCondition), filterConditionValueStr);
            }
        }

        private void Apply()
        {
            // The notice appears before the value is saved, and the setting is written with
            // ToString so that Set can parse it back by name.
            showMessageService.ShowMessage("Aplikacja ustawienia nastąpi po przelogowaniu.", null);
            settingsRepository.SaveSettings(ProductFilterConditionSettingsKeyName, filterCondition.ToString());
        }

        public FilterCondition FilterCondition
        {
            get => filterCondition;
            set
            {
                filterCondition = value;
                OnPropertyChanged(nameof(FilterCondition));
            }
        }
    }
}
