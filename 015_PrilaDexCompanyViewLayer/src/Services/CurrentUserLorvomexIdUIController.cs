/*
 * Lets the user switch the signed-in ID account and shows that account's name in the status strip.
 * ShowChangeUserWindowAsync may first ask for confirmation, then logs the authorization session
 * out and asks the ID service to change the user. Any exception from those two calls is shown in
 * an error dialog and not rethrown. UpdateStatusStrip writes the given name to a status label, but
 * only in the ADM module. The dialog provider and session manager are wrapped in Lazy, so each is
 * created on first use.
 */
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Controls.DynamicDialogs.Common;
using PrilaDex.Common.Controls.DynamicDialogs.Extensions;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.DynamicDialogs;
using PrilaDex.Company.Interfaces.Services;
using Symfonia.Authorization.Application.Interfaces;
using Symfonia.Common.UI.OGS;
using System;
using System.Threading.Tasks;

namespace PrilaDex.Company.ViewLayer.Services
{
    public class CurrentUserLorvomexIdUIController : ICurrentUserSymfoniaIdUIController
    {
        private readonly Lazy<IDynamicDialogProvider> _dialogProvider;
        private readonly IApplicationInfo _applicationInfo;
        private readonly ICurrentUserSymfoniaIdService _lorvomexIdService;
        private readonly Lazy<IAuthSessionManager> _authSessionManager;

        public CurrentUserLorvomexIdUIController(
            Lazy<IDynamicDialogProvider> dialogProvider,
            IApplicationInfo applicationInfo,
            ICurrentUserSymfoniaIdService lorvomexIdService,
            Lazy<IAuthSessionManager> authSessionManager)
        {
            _dialogProvider = dialogProvider;
            _applicationInfo = applicationInfo;
            _lorvomexIdService = lorvomexIdService;
            _authSessionManager = authSessionManager;
        }

        /// <summary>
        /// Asks for confirmation only when a Lorvomex ID user is logged in; with no user name it
        /// goes straight to logout and login.
        /// </summary>
        public async Task ShowChangeUserWindowAsync()
        {
            // If we are logged in to Lorvomex ID, ask user whether they want to log in again
            if (!string.IsNullOrEmpty(_lorvomexIdService.UserName))
            {
                // The Polish prompt names the current user, warns that signing in again may be
                // needed to use newly bought products, and asks whether to sign in again.
                var questionText = $"{Environment.NewLine}Jesteś obecnie zalogowany Lorvomex ID: {_lorvomexIdService.UserName}"
                                   + $"{Environment.NewLine}{Environment.NewLine}"
                                   + $"Po zakupie nowych produktów, ponowne zalogowanie się może być konieczne do ich obsługi.{Environment.NewLine}"
                                   + $"Czy chcesz się ponownie zalogować Lorvomex ID?{Environment.NewLine}";

                var response = _dialogProvider.Value.CreateBuilder()
                    .SetTitle(_applicationInfo.ProductNameWithLine)
                    .SetMessage(MessageType.Question, questionText)
                    .AddButtons(DialogButton.OK.SetText("Zmień konto Lorvomex ID"), DialogButton.Cancel)
                    .CreateDialog()
                    .ShowDialog();

                // A null response is handled like Cancel, so the current session stays untouched
                // and no logout happens.
                if (response == null || response.ButtonType == DialogButton.Type.Cancel)
                {
                    return;
                }
            }

            // Logout is awaited before the user change; if LogoutAsync throws, ChangeUserAsync is
            // never reached and the error dialog appears instead.
            try
            {
                await _authSessionManager.Value.LogoutAsync(true);
                await _lorvomexIdService.ChangeUserAsync(true);
            }
            catch (Exception e)
            {
                // The error dialog is modal and the exception is swallowed, so a caller awaiting
                // this method sees it complete normally even when logout or the user change
                // failed.
                _dialogProvider.Value.CreateBuilder()
                    .SetTitle(_applicationInfo.ProductNameWithLine)
                    .SetMessage(MessageType.Error, e.Message)
                    .AddButtons(DialogButton.OK)
                    .CreateDialog()
                    .ShowDialog();
            }
        }

        public void UpdateStatusStrip(string userName)
        {
            // In any other module the call does nothing and userName is ignored.
            if (_applicationInfo.ModuleCode == "ADM")
            {
                FOGS.FStatusStrip.UpdateStatusStripLabel("H_LorvomexIdLabel", userName, true);
            }
        }
    }
}
