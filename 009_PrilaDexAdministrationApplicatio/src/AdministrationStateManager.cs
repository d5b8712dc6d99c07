using PrilaDex.Administration.Interfaces;
using System;
using System.Threading;

namespace PrilaDex.Administration.ApplicationLayer
{
    /// <summary>
    /// Relays requests from this layer to the host through events; when nobody is subscribed each
    /// Fire method returns its default.
    /// </summary>
    public class AdministrationStateManager : IAdministrationStateManager
    {
        public event LoginRequiredEventHandler LoginToApplicationRequested;

        public event LoginToCmnRequiredEventHandler LoginToCmnRequested;

        public event EventHandler ShowMainFrame;

        public event EventHandler HideMainFrame;

        public event EventHandler LogOffFromCmnRequested;

        public event EventHandler AfterLogOffFromCmnRequested;

        public event EventHandler CloseMainFrame;

        public event RegisterLicenseEventHandler RegisterLicenseRequested;

        public event GetDemoLicenseHandler GetDemoLicenseRequested;
        public event CheckPermissionsToDropDBHandler CheckPermissionsToDropDBRequested;
        public event GetModuleWithPermissionCodeHandler GetModuleWithPermissionCodeRequest;

        public SynchronizationContext SyncContext { get; set; }

        /// <summary>
        /// With a multicast handler only the last subscriber's return value is kept; false when
        /// none is attached.
        /// </summary>
        public bool FireLoginToApplicationRequested(object sender, LoginRequiredEventArgs args)
        {
            bool result = false;

            if (LoginToApplicationRequested is object)
            {
                result = LoginToApplicationRequested(sender, args);
            }

            return result;
        }

        public void FireShowMainFrame(object sender, EventArgs args)
        {
            ShowMainFrame?.Invoke(sender, args);
        }

        public void FireHideMainFrame(object sender, EventArgs args)
        {
            HideMainFrame?.Invoke(sender, args);
        }

        /// <summary>
        /// Without a subscriber a fresh LoginToCmnResult is returned, whose Result is false.
        /// </summary>
        public ILoginToCmnResult FireLoginToCmnRequested(object sender, LoginToCmnRequiredEventArgs args)
        {
            ILoginToCmnResult result = new LoginToCmnResult();

            if (LoginToCmnRequested is object)
            {
                result = LoginToCmnRequested(sender, args);
            }

            return result;
        }

        public void FireLogOffFromCmnRequested(object sender, EventArgs args)
        {
            LogOffFromCmnRequested?.Invoke(sender, args);
        }

        public void FireAfterLogOffFromCmnRequested(object sender, EventArgs args)
        {
            AfterLogOffFromCmnRequested?.Invoke(sender, args);
        }
        public void FireCloseMainFrame(object sender, EventArgs args)
        {
            CloseMainFrame?.Invoke(sender, args);
        }

        /// <summary>
        /// Metoda służąca do uruchamiania ekranu rejestracji licencji.
        /// W przypadku zwrócenia wartości false, aplikacja zakłada, że użytkownik nie ma możliwości rejestracji licencji i należy zakończyć program.
        /// </summary>
        /// <param name="sender">Parametr pobierany z klasy wywołującej metodę.</param>
        /// <param name="args">Parametr pobierany z klasy wywołującej metodę.</param>
        /// <returns>Wartość bool oznaczająca powodzenie operacji. True - poprawnie zarejestrowana licencja/i, false - nie poprawna rejestracja licencji.</returns>
        public bool FireRegisterLicenseRequest(object sender, EventArgs args)
        {
            // False here means no licence was registered, which by the summary above ends the
            // program; an absent handler therefore ends it too.
            bool result = false;

            if (RegisterLicenseRequested != null)
                result = RegisterLicenseRequested(sender, args);

            return result;
        }

        /// <summary>
        /// Metoda służąca do uruchamiania strony pobierania demo.
        /// </summary>
        /// <param name="sender">Parametr pobierany z klasy wywołującej metodę.</param>
        /// <param name="args">Parametr pobierany z klasy wywołującej metodę.</param>
        /// <returns>Wartość dłuższa niż  0 - jeżeli wykonano połączenie, 0 - jeżeli wystąpił błąd przy ładowaniu demo, -1 jeżeli powstał błąd przy łączeniu z internetem.</returns>
        public string FireGetDemoLicenseRequest(object sender, EventArgs args)
        {
            // Null when no handler is attached, which is distinct from the values described in the
            // summary.
            string result = null;

            if (GetDemoLicenseRequested != null)
                result = GetDemoLicenseRequested(sender, args);

            return result;
        }

        public bool FireCheckPermissionsToDropDB(object sender, EventArgs args)
        {
            // Without a handler permission to drop the database is denied.
            bool result = false;

            if (CheckPermissionsToDropDBRequested != null)
                result = CheckPermissionsToDropDBRequested(sender, args);

            return result;
        }

        public string FireGetModuleWithPermissionCode(object sender, EventArgs args)
        {
            // Without a handler an empty string is returned rather than null.
            string result = string.Empty;

            if (GetModuleWithPermissionCodeRequest != null)
                result = GetModuleWithPermissionCodeRequest(sender, args);

            return result;
        }
    }
}
