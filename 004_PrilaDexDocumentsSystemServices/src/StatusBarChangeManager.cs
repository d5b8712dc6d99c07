using System;
using System.Collections.Generic;
using System.Drawing;
using PrilaDex.Tools;
using Symfonia.Common.Defs;
using Symfonia.Common.Users;

namespace PrilaDex.DocumentsSystem.Services
{
  /// <summary>
  /// Statyczna klasa odpowiedzialna za obsługę użytkownika
  /// w zakresie zmiany jego aktualnych danych w pasku informacyjnym okna głównego.
  /// </summary>
  public static class StatusBarChangeManager
  {
    #region Consts
    // Nazwa pola informacyjnego dla nazwy firmy
    private const string _statusFirmName = "4b1f4262-407d-499f-80ed-b1bbbe82da5a";
    // Nazwa pola informacyjnego dla nazwy aktualnie zalogowanego użytkownika
    private const string _statusUserLogin = "661996ce-de56-4983-81ba-cdbc5eac5ac1";
    // Nazwa pola informacyjnego dla nazwy Urzędu Skarbowego
    private const string _statusTaxOffice = "95C731C4-A723-4784-843C-CD872589C813";

    /// <summary>
    /// Identifier of the status panel that shows the remaining e-document limit. It is shared by
    /// the registration in RegisterStatusBarSpace and by both refresh methods.
    /// </summary>
    private const string statusDocumentsCount = "A071CDA8-CAC2-4274-9FBD-7FF626DB911E";
    #endregion

    #region Data
    private static object _stateObjectLock = new object();
    private static bool _registred = false;

    private static IStatusBarChangeManagerPlugin _plugin = null;
    #endregion

    #region Methods
    /// <summary>
    /// Inicjalizuje zdarzenia od zmiany stanu zalogowania użytkownika,
    /// konieczne do aktualizacji paska informacyjnego w oknie aplikacji.
    /// </summary>
    /// <param name="plugin"><see cref="IStatusBarChangeManagerPlugin"/></param>
    public static void Initialize(IStatusBarChangeManagerPlugin plugin)
    {
      // Each call adds the login handlers again, so calling this more than once would run them
      // more than once per login.
      _plugin = plugin;
      FLoginService.UserLoggedOn += new ResultEventHandler<EventArgs>(FLoginService_UserLoggedOn);
      FLoginService.UserLoggingOff += new ResultEventHandler<EventArgs>(FLoginService_UserLoggingOff);

    }

    /// <summary>
    /// Usuwa obsługę powiadomień przy wylogowaniu użytkownika
    /// </summary>
    /// <param name="sender">Obiekt wywołujący</param>
    /// <param name="args">Argumenty przekazywane wraz ze zdarzeniem</param>
    /// <returns></returns>
    private static IResult FLoginService_UserLoggingOff(object sender, EventArgs args)
    {

      // Unsubscribing at logoff mirrors the subscription made at logon. Without it, the limit
      // handler would pile up across repeated logins.
      PrilaDex.Documents.Services.FDocuments.ElectronicDocumentsLimitChanged -= new Func<Documents.DocumentLimitInfo, IResult>(RefreshEDFDocumentsCount);

      return new CResult(String.Empty);
    }

    /// <summary>
    /// Operacje do wykonania po zalogowaniu użytkownika
    /// </summary>
    /// <param name="sender">Obiekt wywołujący</param>
    /// <param name="args">Argumenty przekazywane wraz ze zdarzeniem</param>
    /// <returns></returns>
    private static IResult FLoginService_UserLoggedOn(object sender, EventArgs args)
    {
      // Pobranie informacji o aktualnej konfiguracji przy użyciu modułow EDF
      PrilaDex.Documents.Services.FDocuments.ElectronicDocumentsLimitChanged += new Func<Documents.DocumentLimitInfo, IResult>(RefreshEDFDocumentsCount);

      return new CResult(string.Empty);

    }
    /// <summary>
    /// Aktualizuje pasek statusu aplikacji zgodnie z aktualnie
    /// zalogowanym użytkownikiem i firmą wybraną w modułach księgowych.
    /// </summary>
    public static IResult RefreshApplicationStatusBar()
    {
      var result = new CResult("FFirmGroup.RefreshApplicationStatusBar");
      try
      {
        // Returns with no error until RegisterStatusBarSpace has run, because SetStatus needs the
        // panels to be registered first.
        if (!_registred)
          return result;


        var status = new List<StatusItem>();

        lock (_stateObjectLock)
        {
          if (CommonDataService.Company == null)
          {
            status.Add(new StatusItem(string.Empty, null, string.Empty, _statusFirmName));
          }
          else
          {
            status.Add(new StatusItem("Firma: " + CommonDataService.CompanyShortName, null, string.Empty, _statusFirmName));
          }

          // The limit panel is blanked here, and RefreshEDFDocumentsCount fills it separately when
          // limit data arrives.
          status.Add(new StatusItem(string.Empty, null, string.Empty, statusDocumentsCount) { Position = Position.Right });

          if (CommonDataService.IsInTaxOfficeMode)
          {
            status.Add(new StatusItem("Praca w trybie biura rachunkowego", null, string.Empty, _statusTaxOffice) { Position = Position.Center });
          }
          else
          {
            status.Add(new StatusItem(string.Empty, null, string.Empty, _statusTaxOffice) { Position = Position.Center });
          }

          if (!FLoginService.IsAnyUserLoggedIn())
          {
            status.Add(new StatusItem(string.Empty, null, string.Empty, _statusUserLogin));
          }
          else
          {
            IIdentifier currentUserIdentifier = null;
            string currentUserLoginAndShortcut = string.Empty;
            result.Check(FLoginService.GetCurrentUserNameAndId(out currentUserIdentifier, out currentUserLoginAndShortcut));

            var us = new StatusItem("Użytkownik: " + currentUserLoginAndShortcut,
                                       null, string.Empty, _statusUserLogin);
            status.Add(us);
            // The click handler is attached only when a user is logged in, so the empty login
            // panel cannot be clicked.
            us.CallBack = UserStatusItem_Click;
          }
        }

        result.Add(ApplicationStarter.SetStatus(status, false));
      }
      catch (Exception ex)
      {
        result.Add(ex);
      }
      return result;
    }

    private static DateTime? lastRefreshCount = null;
    /// <summary>
    /// Aktualizuje pasek statusu aplikacji zgodnie z modułem EDF
    /// zalogowanym użytkownikiem i firmą wybraną w modułach księgowych.
    /// </summary>
    public static IResult RefreshEDFDocumentsCount(Documents.DocumentLimitInfo limitInfo)
    {
      var result = new CResult(String.Empty);
      // Refreshes are throttled to at most one every 10 seconds. For example, a change 4 s after
      // the last refresh is dropped, and the panel keeps its old text until a later change
      // arrives.
      if (!lastRefreshCount.HasValue || (lastRefreshCount.HasValue && DateTime.Now.Subtract(lastRefreshCount.Value).TotalSeconds > 10))
      {
        var status = new List<StatusItem>();

        string statusText = String.Empty;
        string statusTextHint = String.Empty;

        // Without a licence nothing is drawn, and the timestamp is not updated, so the next call
        // tries again straight away.
        if (limitInfo.HasLicense)
        {
          if (limitInfo.HasLimit)
          {
            // The P format multiplies by 100, so RemainingLimitPercentage is a fraction. For
            // example, 0.25 is shown as 25.00 % under the current culture.
            statusText = String.Format("Pozostały limit dokumentów: {0} szt. ({1:P})", limitInfo.RemainingLimit, limitInfo.RemainingLimitPercentage);
            statusTextHint = String.Format("Pozostały limit dokumentów: {0} szt.\r\nCo stanowi {1:P} limitu licencji.", limitInfo.RemainingLimit, limitInfo.RemainingLimitPercentage);
          }
          else
          {
            statusText = "Brak limitu na e-dokumenty.";
            statusTextHint = "Licencja na e-dokumenty nie posiada limitu.";
          }

          var statusItem = new StatusItem();

          // Thresholds: 0.5 or above, or no limit at all, uses the normal style. Between 0.1 and
          // 0.5 uses the warning style. Below 0.1 uses the error style.
          if (limitInfo.RemainingLimitPercentage >= 0.5 || !limitInfo.HasLimit)
          {
            statusItem = new StatusWorkItem(statusText, statusTextHint, statusDocumentsCount) { Position = Position.Right };
          }
          else if (limitInfo.RemainingLimitPercentage >= 0.1)
          {
            statusItem = new StatusWarningItem(statusText, statusTextHint, statusDocumentsCount) { Position = Position.Right };
          }
          else
          {
            // When there is no limit, the first branch has already been taken, so this inner test
            // always holds here.
            if (limitInfo.HasLimit)
            {
              statusItem = new StatusErrorItem(statusText, statusTextHint, statusDocumentsCount) { Position = Position.Right };
            }
          }

          status.Add(statusItem);

          result.Add(ApplicationStarter.SetStatus(status, false));

          lastRefreshCount = DateTime.Now;
        }
      }
      return result;
    }

    /// <summary>
    /// Rejestruje miejsce w pasku informacyjnym dla
    /// zmian wynikających z operacji modeli EDF.
    /// </summary>
    public static IResult RegisterStatusBarSpace()
    {
      var result = new CResult("FFirmGroup.RegisterStatusBarSpace");
      try
      {
        // The boolean second argument differs between panels: it is true for the company and limit
        // panels and false for the tax-office and user panels.
        result.Add(ApplicationStarter.RegisterSpaceForStatus(new StatusPanelSettings(200) { StatusItemID = _statusFirmName }, true));
        result.Add(ApplicationStarter.RegisterSpaceForStatus(new StatusPanelSettings(300) { StatusItemID = statusDocumentsCount }, true));
        result.Add(ApplicationStarter.RegisterSpaceForStatus(new StatusPanelSettings(300) { StatusItemID = _statusTaxOffice }, false));
        result.Add(ApplicationStarter.RegisterSpaceForStatus(new StatusPanelSettings(200) { StatusItemID = _statusUserLogin, TextAlign = ContentAlignment.MiddleRight }, false));

        // Set only after all four registrations complete without throwing. An exception leaves
        // status refresh disabled.
        _registred = true;
      }
      catch (Exception ex)
      {
        result.Add(ex);
      }
      return result;
    }

    #endregion

    #region Change status

    /// <summary>
    /// Handles click on user status item and reinvokes login window (without application invoked screen).
    /// </summary>
    /// <param name="sender">The UserStatusItem object.</param>
    /// <param name="args">The EventArgs.</param>
    private static void UserStatusItem_Click(object sender, EventArgs args)
    {
      _plugin.ChangeUser();
    }

    #endregion
  }
}
