/*
 * Wires up the company configuration view model. The constructor builds every command, stores the
 * injected services and subscribes to user changes. The save and cancel paths move the edited
 * archive key between the form and the company data service. Validation reaches the view through
 * IDataErrorInfo, whose per-column text comes from the shared error-text helper. SetProperty is
 * overridden so that changing any property marked DataMember counts as an edit and enables saving.
 * Dispose removes the user-change subscription that the constructor added.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Windows;
using DevExpress.Mvvm;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Wpf.Commands;
using PrilaDex.Company.ApplicationLayer.Validation;
using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.Company.Interfaces.Services;
using PrilaDex.Users.Interfaces.Repositories;
using Symfonia.Common.Subjects.Interfaces;

namespace PrilaDex.Company.ApplicationLayer.ViewModel;

public partial class CompanyConfigurationsControlViewModel : ViewModelBase, IDataErrorInfo, IDisposable
{
    public CompanyConfigurationsControlViewModel(ICompanyDataService companyDataService,
        [Unity.OptionalDependency]
        IArchCompanyIdVerifierService archCompanyIdVerifierService,
        ICurrentUserSymfoniaIdControllerCMN currentUserSymfoniaIdController,
        IPermissionsRepository permissionsRepository,
        IProductLineInfo productLineInfo)
    {
        _addConnectionToEArchiveCommand = new RelayCommand(_ => { HasConnectionToEArchive = true; }, _ => true);
        _rejectConnectionToEArchiveChangesCommand =
            new RelayCommand(_ => { OnRejectConnectionToEArchiveChanges(); }, _ => true);
        _verifyConnectionToEArchiveCommand = new RelayCommand(_ => { OnVerifyConnectionToEArchive(); }, _ => true);
        _removeConnectionToEArchiveCommand = new RelayCommand(_ => { OnRemoveConnectionToEArchive(); }, _ => true);
        _changeAccountSymfoniaKsef = new RelayCommand(_ => { currentUserSymfoniaIdController.ChangeUser(); }, _ => true);
        _saveChangesCommand = new RelayCommand(_ => { Save(); }, _ => CanSave());
        // Cancel depends on IsEditModeActive as well as on the dirty flag, but IsEditModeActive
        // returns true, so the dirty flag alone decides.
        _cancelChangesCommand = new RelayCommand(_ => { Cancel(); }, _ => IsEditModeActive && CanCancel());
        _archCompanyIdRepositoryValue = null;
        this.companyDataService = companyDataService;
        this.archCompanyIdVerifierService = archCompanyIdVerifierService;
        this.currentUserSymfoniaIdController = currentUserSymfoniaIdController;
        this.permissionsRepository = permissionsRepository;
        this.productLineInfo = productLineInfo;

        currentUserSymfoniaIdController.UserChanged += CurrentUserSymfoniaIdController_UserChanged;

        // Raised once here so that the user name and the button text bind to the controller's
        // state at construction, before any UserChanged event arrives.
        UpdateSymfoniaIdData();
    }

    /// <inheritdoc cref="IDataErrorInfo.Error" />
    string IDataErrorInfo.Error => string.Empty;

    /// <inheritdoc cref="IDataErrorInfo.this[string]" />
    string IDataErrorInfo.this[string columnName]
    {
        get { return this.GetFirstErrorText(columnName); }
    }

    protected override void SetProperty(Action action, [CallerMemberName] string propertyName = null)
    {
        // Reflection looks the property up by name on the runtime type, so propertyName must name
        // a public property of this class. Only DataMember-marked properties, such as
        // ArchCompanyId, set the dirty flag.
        if (GetType().GetProperty(propertyName)
            .GetCustomAttributes(false)
            .OfType<DataMemberAttribute>()
            .Any())
        {
            OnDataChanged();
        }

        base.SetProperty(action, propertyName);
    }

    private void Save()
    {
        var validationMessage = this.GetFirstErrorText();

        if (validationMessage != null)
        {
            System.Windows.MessageBox.Show(
                validationMessage,
                Properties.Resources.FillFormErrorMssg,
                System.Windows.MessageBoxButton.OK,
                System.Windows.MessageBoxImage.Hand);

            return;
        }

        // The stored record is re-read and only its ArchCompanyId is replaced before it is written
        // back, so the other company fields keep their stored values.
        var newCompanyData = companyDataService.GetCompanyData();

        newCompanyData.ArchCompanyId = ArchCompanyId;

        companyDataService.ModifyCompanyData(newCompanyData);

        _dataChanged = false;
        _saveChangesCommand.OnCanExecuteChanged();
        _cancelChangesCommand.OnCanExecuteChanged();
    }

    public bool CanSave()
    {
        return _dataChanged;
    }

    public void Cancel()
    {
        // LoadData assigns ArchCompanyId through its setter, which marks the form dirty and may
        // set the verify flag. The next two steps undo both, so the reloaded state starts clean.
        LoadData();
        ResetArchValidationNeededError();
        _dataChanged = false;
        OnPropertyChanged(nameof(CompanyData));
        OnCancelChanges();
    }

    private void LoadData()
    {
        var companyData = companyDataService.GetCompanyData();
        this.ArchCompanyId = companyData?.ArchCompanyId;
        _archCompanyIdRepositoryValue = companyData?.ArchCompanyId;
        _nip = companyData?.Nip ?? string.Empty;
        _hasConnectionToEArchive = null;
    }

    public bool CanCancel()
    {
        return _dataChanged;
    }

    public void Dispose()
    {
        currentUserSymfoniaIdController.UserChanged -= CurrentUserSymfoniaIdController_UserChanged;
    }
}
