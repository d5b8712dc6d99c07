/*
 * Declares the main window's view model: shell commands such as logout, barcode scanning, language
 * change and focus. It also holds clock and status fields, layout flags, and the keyboard
 * templates, and gives access to navigation, dialogs, users and the module view registry. Most
 * properties are settable, but the services, Version and DatabaseSelectionEnabled are get-only.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Symfonia.MF.Reports.Common.Navigation;
using Symfonia.MF.Reports.Interface.IDialogBox;
using Symfonia.MF.Reports.Models;
using Symfonia.MF.Reports.Models.Utils;
using PrilaDex.Reports.Services.Interfaces.Api.Navigator;
using PrilaDex.Reports.Services.Interfaces.Database;
using PrilaDex.Reports.Services.Interfaces.Navigation;
using PrilaDex.Reports.Services.Interfaces.Orders;
using PrilaDex.Reports.Services.Interfaces.User;

namespace PrilaDex.Reports.Services.Interfaces.ViewModels
{
    public interface IShellViewModel
    {
        ICommand LoadedCommand { get; set; }
        ICommand UnloadedCommand { get; set; }
        ICommand ShowInfoCommand { get; set; }

        ICommand LogoutCommand { get; set; }

        ICommand CodeScannedCommand { get; set; }

        ICommand SimpleCommand { get; set; }

        ICommand ChangeLanguageCommand { get; set; }

        ICommand SetFocusCommand { get; set; }
        string BarCodeIconColour { get; set; }
        IBarCodesService BarCodesService { get; }
        DateTime Date { get; set; }
        IDialogService DialogService { get; }
        bool IgnoreTaskBarOnMaximize { get; set; }
        /// <summary>
        /// InterfaceEnabled and NaviagtionButtonsEnabled are separate flags, so the navigation
        /// buttons can be switched apart from the rest of the interface.
        /// </summary>
        bool InterfaceEnabled { get; set; }        
        bool IsTabletMode { get; set; }
        /// <summary>
        /// Holds the keyboard template, while NumericKeyboard below holds the numeric one.
        /// </summary>
        DataTemplate Keyboard { get; set; }
        string LoadingLabel { get; set; }
        bool NaviagtionButtonsEnabled { get; set; }
        bool IsLogoutEnabled { get; set; }
        INavigationService NavigationService { get; }
        DataTemplate NumericKeyboard { get; set; }
        string Time { get; set; }
        IUserRepository UserRepository { get; }

        /// <summary>
        /// Returns a bool for the licence check after a database change.
        /// </summary>
        bool CheckLicenceForChanngedDatabase();

        string Version { get; }

        /// <summary>
        /// The registry through which module code adds its own buttons and views.
        /// </summary>
        IPmfViewRegistry PmfViewRegistry { get; }

        /// <summary>
        /// Zmienia kolor tytuła na czerwony.
        /// </summary>
        string IntegrationIconBackground { get; set; }

        bool DatabaseSelectionEnabled { get; }
    }
}
