/*
 * Declares the fields, commands and bound properties for configuring the company's
 * electronic-archive key and for showing the signed-in Symfonia ID user. The key is edited in
 * ArchCompanyId, while _archCompanyIdRepositoryValue keeps the value last loaded from the service.
 * The connection flag is a nullable override; when it is null, the flag is derived from whether
 * that stored value is non-empty. Changing the key sets a need-to-verify flag, which the verify
 * command clears only when the verifier service accepts the key for the loaded NIP.
 * GetArchCompanyError reports that flag while a connection is on.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Input;
using DevExpress.Mvvm;
using PrilaDex.Company.ApplicationLayer.Validation;

namespace PrilaDex.Company.ApplicationLayer.ViewModel;

public partial class CompanyConfigurationsControlViewModel
{
private readonly PrilaDex.Company.Interfaces.Services.ICompanyDataService companyDataService;
private readonly PrilaDex.Company.Interfaces.Services.IArchCompanyIdVerifierService archCompanyIdVerifierService;
private readonly Symfonia.Common.Subjects.Interfaces.ICurrentUserSymfoniaIdControllerCMN currentUserSymfoniaIdController;
private readonly PrilaDex.Users.Interfaces.Repositories.IPermissionsRepository permissionsRepository;
private readonly PrilaDex.App.Interfaces.IProductLineInfo productLineInfo;
private string _archCompanyIdRepositoryValue;
private string _nip = string.Empty;

#region Delegates
private readonly PrilaDex.Common.Wpf.Commands.RelayCommand _addConnectionToEArchiveCommand;
private readonly PrilaDex.Common.Wpf.Commands.RelayCommand _rejectConnectionToEArchiveChangesCommand;
private readonly PrilaDex.Common.Wpf.Commands.RelayCommand _verifyConnectionToEArchiveCommand;
private readonly PrilaDex.Common.Wpf.Commands.RelayCommand _removeConnectionToEArchiveCommand;
private readonly PrilaDex.Common.Wpf.Commands.RelayCommand _changeAccountSymfoniaKsef;

public ICommand AddConnectionToEArchiveCommand
{
    get
    {
        return _addConnectionToEArchiveCommand;
    }
}

private void OnCancelChanges()
{
    OnPropertyChanged(nameof(ArchCompanyId));
    OnPropertyChanged(nameof(HasConnectionToEArchive));
    _saveChangesCommand.OnCanExecuteChanged();
    _cancelChangesCommand.OnCanExecuteChanged();
}

/// <summary>
/// Polecenie usuwa pomyslna (lecz jeszcze nie zapisana) 
/// weryfikacje polaczenia 
/// ORAZ ostatnio wpisany Klucz Archiwum Elektronicznego
/// </summary>
public ICommand RejectConnectionToEArchiveChangesCommand
{
    get { return _rejectConnectionToEArchiveChangesCommand; }
}

/// <summary>
/// Clears the connection override so it is again derived from the stored key, then restores the
/// stored key. Finally it clears the verify flag that the restoring assignment may have set.
/// </summary>
private void OnRejectConnectionToEArchiveChanges()
{
    _hasConnectionToEArchive = null;
    OnPropertyChanged(nameof(HasConnectionToEArchive));
    ArchCompanyId = _archCompanyIdRepositoryValue;
    ResetArchValidationNeededError();
    OnPropertyChanged(nameof(IsArchCompanyIdChanged));
}

/// <summary>
/// Sprawdza poprawnosc wpisanego Klucza Archiwum elektronicznego 
/// (ktory moze byc inny niz wartosc zapisana w repozytorium)
/// Kiedy znajdzie sie Klucz zgodny z podanym NIP-em gospodarki, 
/// informacje o polaczeniu sa zatwierdzane
/// </summary>
public ICommand VerifyConnectionToEArchiveCommand
{
    get { return _verifyConnectionToEArchiveCommand; }
}

private void OnVerifyConnectionToEArchive()
{
    ResetArchValidationNeededError();
    try
    {
        // An invalid NIP throws an ArgumentException, and its default message is what the catch
        // shows. An empty NIP passes this check, because GetNipError returns null for it.
        if (GetNipError(_nip) == Properties.Resources.InvalidNipMessage)
        {
            throw new ArgumentException();
        }

        // The verifier is an optional dependency and can be null; that case is reported through
        // the same catch.
        if (archCompanyIdVerifierService == null)
        {
            throw new Exception(
                "Z poziomu tego modułu nie można dokonać weryfikacji klucza");
        }

        // Verify returning true clears the flag. A false result or any exception leaves the flag
        // set, so the key keeps its verify error while a connection is on.
        ArchCompanyIdValidationNeeded = !archCompanyIdVerifierService.Verify(_nip, ArchCompanyId);

        if (!ArchCompanyIdValidationNeeded)
        {
            MessageBox.Show(
                Properties.Resources.ArchCompanyIdValidationSuccessfulMessage,
                Properties.Resources.InformationLabel,
                MessageBoxButton.OK,
                MessageBoxImage.Asterisk);
        }
    }
    catch (Exception ex)
    {
        ArchCompanyIdValidationNeeded = true;

        MessageBox.Show(
            ex.Message,
            Properties.Resources.FillFormErrorMssg,
            MessageBoxButton.OK,
            MessageBoxImage.Hand);
    }
}

private void ResetArchValidationNeededError()
{
    ArchCompanyIdValidationNeeded = false;
    OnPropertyChanged(nameof(ArchCompanyId));
}

/// <summary>
/// Usuwa informacje o polaczeniu do Archiwum 
/// Elektronicznego 
/// </summary>
public ICommand RemoveConnectionToEArchiveCommand
{
    get { return _removeConnectionToEArchiveCommand; }
}

private void OnRemoveConnectionToEArchive()
{
    // Turning the connection off first means the emptied key produces no error, since both
    // messages in GetArchCompanyError require HasConnectionToEArchive.
    HasConnectionToEArchive = false;
    ArchCompanyId = string.Empty;
}

public ICommand ChangeAccountSymfoniaKsef
{
    get { return _changeAccountSymfoniaKsef; }
}

private string _archCompanyId;

[DataMember]
[StringLength(255, ErrorMessage = "Maksymalna długość klucza firmy w App Symfonia to 255 znaków.")]
[ValidationWithDynamicErrorMethod(nameof(GetArchCompanyError))]
public string ArchCompanyId
{
    get
    {
        return _archCompanyId;
    }

    set
    {
        SetProperty(
            () =>
            {
                // Any real change of the key, including clearing it, requires a new verification;
                // assigning the same value clears the flag.
                ArchCompanyIdValidationNeeded = _archCompanyId != value;

                SetProperty(
                    () =>
                    {
                        _archCompanyId = value;
                    },
                    nameof(ArchCompanyId));

                OnPropertyChanged(nameof(ArchCompanyId));
            },
            nameof(ArchCompanyId));
    }
}

public string GetArchCompanyError(string archCompanyId)
{
    string resultErrorToInform = string.Empty;
    // Both messages can apply and are concatenated. With no connection, neither is produced,
    // whatever the key.
    if (string.IsNullOrWhiteSpace(archCompanyId) && HasConnectionToEArchive)
    {
        resultErrorToInform = "Klucz firmy w Administracji chmurowej nie może być pusty. ";
    }

    if (ArchCompanyIdValidationNeeded && HasConnectionToEArchive)
    {
        resultErrorToInform += "Należy zweryfikować połączenie.";
    }

    return resultErrorToInform;
}

private bool _archCompanyIdValidationNeeded;
public bool ArchCompanyIdValidationNeeded
{
    get
    {
        return _archCompanyIdValidationNeeded;
    }

    set
    {
        SetProperty(() => { _archCompanyIdValidationNeeded = value; }, nameof(ArchCompanyIdValidationNeeded));
        OnPropertyChanged(nameof(IsArchCompanyIdChanged));
    }
}

public bool IsArchCompanyIdChanged
{
    get
    {
        // The condition reduces to the key equalling the stored value and being non-empty; in that
        // case the result is the verify flag, otherwise it is true. Example: a stored key "K1" and
        // current key "K1" with the flag cleared give false, while an empty key or "K2" gives
        // true.
        if ((ArchCompanyId == _archCompanyIdRepositoryValue || string.IsNullOrEmpty(ArchCompanyId)) &&
            !string.IsNullOrEmpty(ArchCompanyId))
        {
            return _archCompanyIdValidationNeeded;
        }

        return true;
    }
}

public string ButtonChangeAccountSymfoniaIdText
{
    get
    {
        // An empty name or the literal checked here selects the login label; any other name
        // selects the change-account label.
        return string.IsNullOrEmpty(CurrentUserSymfoniaId) || CurrentUserSymfoniaId == "Niezalogowany"
             ? "Zaloguj Symfonia ID"
             : "Zmień konto Symfonia ID";
    }
}
public string CurrentUserSymfoniaId
{
    get
    {
        var res = currentUserSymfoniaIdController.UserName;
        return string.IsNullOrEmpty(res) || res == "Niezalogowany" ? string.Empty : res;
    }
}
public bool SaveCancelCommandsEnabled => true;

private bool? _hasConnectionToEArchive;

public bool HasConnectionToEArchive
{
    // Example: with no override, a stored key makes this true, and a null or empty stored key
    // makes it false. Setting the property replaces that derived value until LoadData or the
    // reject command resets it to null.
    get { return _hasConnectionToEArchive ?? !string.IsNullOrEmpty(_archCompanyIdRepositoryValue); }
    set
    {
        SetProperty(() => { _hasConnectionToEArchive = value; }, nameof(HasConnectionToEArchive));
        OnPropertyChanged(nameof(IsArchCompanyIdChanged));
    }
}
public bool IsAdmin
{
    get
    {
        return permissionsRepository.IsAdmin;
    }
}

public bool IsEditModeActive => true;

  #endregion

private void OnLoaded()
    {
        LoadData();
        // LoadData's assignment to ArchCompanyId may have set both the verify flag and the dirty
        // flag, so both are reset before the command states are refreshed.
        ArchCompanyIdValidationNeeded = false;
        OnPropertyChanged(nameof(IsArchCompanyIdChanged));
        OnPropertyChanged(nameof(ArchCompanyIdValidationNeeded));
        OnPropertyChanged(nameof(HasConnectionToEArchive));
        _dataChanged = false;
        _saveChangesCommand.OnCanExecuteChanged();
        _cancelChangesCommand.OnCanExecuteChanged();
    }
}
