/*
 * Exposes an active-desktop service to a view: UriSource reads through to the service on every
 * access, and the two Prism DelegateCommands call its Show and Hide.
 */
using Prism.Commands;
using PrilaDex.Handel.Interfaces.Services;
using System;
using System.Windows.Input;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    public class ActiveDesktopViewModel
    {
        private readonly IActiveDesktopUIService _activeDesktopUIService;
        public Uri UriSource => _activeDesktopUIService.UriSource;
        public ICommand ShowCommand { get; private set; }
        public ICommand HideCommand { get; private set; }

        public ActiveDesktopViewModel(IActiveDesktopUIService activeDesktopUIService)
        {
            _activeDesktopUIService = activeDesktopUIService;
            // The commands have no CanExecute predicate, so both can always execute.
            ShowCommand = new DelegateCommand(() => { _activeDesktopUIService.Show(); });
            HideCommand = new DelegateCommand(() => { _activeDesktopUIService.Hide(); });
        }
    }
}
