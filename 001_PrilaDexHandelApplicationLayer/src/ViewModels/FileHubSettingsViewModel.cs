/*
 * Shows one FileHub settings record for viewing and editing, with a read-only/edit toggle. The
 * constructor loads the stored settings through the service. If nothing is stored, it falls back
 * to the service's default data mapped to a DTO. Edit unlocks the form. Save writes the DTO,
 * reloads it and locks the form again. Cancel locks the form and reloads, which drops unsaved
 * edits.
 */
using Prism.Commands;
using Prism.Events;
using PrilaDex.Common.Wpf.ViewModel;
using PrilaDex.Handel.BusinessLayer.DTO;
using PrilaDex.Handel.Interfaces.Services;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    public class FileHubSettingsViewModel : ViewModelBase
    {

        public DelegateCommand SaveCommand { get; private set; }
        public DelegateCommand EditCommand { get; private set; }
        public DelegateCommand CancelCommand { get; private set; }

        private readonly IEventAggregator _eventAggregator;
        private readonly IFileHubSettingsService _fileHubSettingsService;
        private FileHubSettingDTO _fileHubSettingsData;
        private bool _isReadOnly;

        public FileHubSettingsViewModel(IEventAggregator eventAggregator, IFileHubSettingsService fileHubSettingsService)
        {
            _eventAggregator = eventAggregator;
            _fileHubSettingsService = fileHubSettingsService;

            // The form starts locked, so the bound fields cannot be changed until EditCommand
            // runs.
            IsReadOnly = true;

            SaveCommand = new DelegateCommand(SaveChanges);
            EditCommand = new DelegateCommand(() => { IsReadOnly = false; });
            CancelCommand = new DelegateCommand(CancelChanges);

            // Once the data is loaded, IsReadOnly is announced again so the view refreshes its
            // locked state alongside the new DTO.
            LoadData();
            OnPropertyChanged(nameof(IsReadOnly));
        }

        private void LoadData()
        {
            // The service may return null when no settings are stored yet; the next check replaces
            // that with defaults, so FileHubSettingsData is never left null after loading.
            FileHubSettingsData = _fileHubSettingsService.GetFileHubSettings();
            if (FileHubSettingsData == null)
            {
                FileHubSettingsData = CreateNewData();
            }
        }

        private FileHubSettingDTO CreateNewData()
        {
            return _fileHubSettingsService.MapSettings(_fileHubSettingsService.GetDefaultData());
        }

        private void SaveChanges()
        {
            // The stored record is read back after saving, so the view shows what the service now
            // holds rather than the edited instance.
            _fileHubSettingsService.SaveFileHubSettings(FileHubSettingsData);
            LoadData();
            IsReadOnly = true;
        }

        private void CancelChanges()
        {
            // Cancel does not undo edits field by field; the reload replaces the whole DTO, and
            // any unsaved changes go with it.
            IsReadOnly = true;
            LoadData();
        }

        public FileHubSettingDTO FileHubSettingsData
        {
            get { return _fileHubSettingsData; }
            set
            {
                _fileHubSettingsData = value;
                OnPropertyChanged(nameof(FileHubSettingsData));
            }
        }

        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            set
            {
                _isReadOnly = value;
                OnPropertyChanged(nameof(IsReadOnly));
            }
        }
    }
}
