/*
 * Holds the user-change handler, the NIP check and the save/cancel command state for the company
 * configuration view model. A user change from the Symfonia ID controller only re-raises
 * notifications for the two display properties. Any edit of a persisted property flows through
 * OnDataChanged, which sets the dirty flag and asks both commands to re-query CanExecute.
 */
namespace PrilaDex.Company.ApplicationLayer.ViewModel;

using System;
using System.Windows.Input;
using DevExpress.Mvvm;

public partial class CompanyConfigurationsControlViewModel
{
    private void CurrentUserSymfoniaIdController_UserChanged(object sender, EventArgs e)
    {
        UpdateSymfoniaIdData();
    }

    /// <summary>
    /// Returns null for an empty or valid NIP, and the invalid-NIP resource text otherwise. A value
    /// that fails the first check is retried with its first two characters removed, so two leading
    /// characters followed by a valid number pass. A one-character value fails outright.
    /// </summary>
    private string GetNipError(string nip)
    {
        string result = null;

        if (string.IsNullOrEmpty(nip))
        {
            return result;
        }

        var validationResult = true;

        Symfonia.Common.Subjects.Persons.FPersons.CheckNIP(nip, out validationResult);

        if (validationResult)
        {
            return result;
        }

        if (nip.Length <= 1)
        {
            result = Properties.Resources.InvalidNipMessage;
        }
        else
        {
            nip = nip.Substring(2);

            Symfonia.Common.Subjects.Persons.FPersons.CheckNIP(nip, out validationResult);
            
            if (!validationResult)
            {
                result = Properties.Resources.InvalidNipMessage;
            }
        }

        return result;
    }

    private void UpdateSymfoniaIdData()
    {
        OnPropertyChanged(nameof(CurrentUserSymfoniaId));
        OnPropertyChanged(nameof(ButtonChangeAccountSymfoniaIdText));
    }
    
    private bool _dataChanged;
    
    private ICommand onLoadedCommand;
    
    private readonly Common.Wpf.Commands.RelayCommand _saveChangesCommand;

    public ICommand SaveChangesCommand
    {
        get { return _saveChangesCommand; }
    }

    private readonly Common.Wpf.Commands.RelayCommand _cancelChangesCommand;

    public ICommand CancelChangesCommand
    {
        get { return _cancelChangesCommand; }
    }

    public ICommand OnLoadedCommand => onLoadedCommand ?? (onLoadedCommand = new DelegateCommand(OnLoaded));

    private void OnDataChanged()
    {
        _dataChanged = true;
        _saveChangesCommand.OnCanExecuteChanged();
        _cancelChangesCommand.OnCanExecuteChanged();
    }
}
