/*
 * An abstract documents-system plugin base that adds a licence check for its application line,
 * built for derived plugins to call. `_LicenceConfigurationNeeded` does nothing when online
 * licensing is on or the user lacks the admin role. Otherwise it reads the module status and the
 * registered licence, and turns the status into a message. When no licence is registered, it first
 * tries to rebuild one from a stored licence number and activation code. If a message results, the
 * user may open `_LicenceConfiguration`, which shows the licence control in a modal resizable
 * form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Symfonia.Common.Defs;
using Symfonia.Common.Application;
using Symfonia.Common.Licencing;
using Symfonia.Common.Licencing.UI;
using Symfonia.Common.UI.Controls;


using PrilaDex;
using PrilaDex.Tools;
using PrilaDex.UI.Forms;
using PrilaDex.Puchatek.AppClient;


namespace PrilaDex.DocumentsSystem.UI.Plugins
{
  /// <summary>
  /// Constructing an instance adds no state of its own; the licence methods depend only on static
  /// services.
  /// </summary>
  public abstract class LicenceableDocumentsSystemApplicationLinePlugin : DocumentsSystemApplicationPlugin
  {
    #region Construction & destruction

    /// <summary>
    /// Each argument goes to the base constructor unchanged and in the same order.
    /// </summary>
    protected LicenceableDocumentsSystemApplicationLinePlugin(string splashProductName, Symfonia.Common.Defs.EConfigurationProductLine productLine, IControlPresentation presentation,
      string betweenCompaniecClientId, bool allowPluginSearch,bool electronicDocumentsOnly, bool allowTaxOfficeSend,  bool allowTaxOfficeHost, bool visualisationOnly, DocumentsSystemApplicationPluginDatabaseOpenBehaviour documentsSystemPluginDatabaseOpenBehaviour)
      :base(splashProductName,productLine,presentation,betweenCompaniecClientId, allowPluginSearch, electronicDocumentsOnly, allowTaxOfficeSend,  allowTaxOfficeHost,  visualisationOnly, documentsSystemPluginDatabaseOpenBehaviour)
    { }
    #endregion

    #region Implementation

    #region ApplicationLine Licensing

    /// <summary>
    /// Builds a new form around a new `LicencesControl` each call, sizes it so the control fits,
    /// and blocks in `ShowDialog` until the user closes it.
    /// </summary>
    private void _LicenceConfiguration(string title)
    {
      LicencesControl ctrl = new LicencesControl();
      SdcForm frm = new SdcForm();

      // The client size is set to the control's minimum first, so `frm.Size` then includes borders
      // and caption when copied to `MinimumSize`; the form's own client size is then put back.
      if (!ctrl.MinimumSize.IsEmpty && frm.MinimumSize.IsEmpty)
      {
        Size previousSize = frm.ClientSize;

        frm.ClientSize = ctrl.MinimumSize;
        frm.MinimumSize = frm.Size;
        frm.ClientSize = previousSize;
      }

      // Each dimension grows on its own: a 300x200 client with a 400x150 control becomes 400x200.
      if (frm.ClientSize.Height < ctrl.Height)
        frm.ClientSize = new Size(frm.ClientSize.Width, ctrl.Height);

      if (frm.ClientSize.Width < ctrl.Width)
        frm.ClientSize = new Size(ctrl.Width, frm.ClientSize.Height);


      bool mdi = frm.MdiParent != null;
      frm.FormBorderStyle = FormBorderStyle.SizableToolWindow;

      frm.HostControl(ctrl);
      frm.Text = title;
      // Taking both buttons from the control lets Enter and Esc act on the control's own buttons.
      frm.AcceptButton = ctrl.AcceptButton();
      frm.CancelButton = ctrl.CancelButton();

      frm.ShowDialog();
    }

    protected void _LicenceConfigurationNeeded(string str)
    {
      if (FTemporaryOnlineLicencing.Settings.Online)
        return;

      LicenceEventType registrationStatus = LicenceEventType.InvalidKey;
      // The status starts as `InvalidKey`; that value has no case in the switch below, so with a
      // licence present it yields no message.
      CResult.Verify(FLicencing.GetRegisteredModuleStatus(str, out registrationStatus));

      // Non-admin users get no message, so only an administrator can reach the configuration
      // dialog from here.
      if (!Symfonia.Common.Users.FRoles.HasAdminRole().Success)
        return;

      //wyświetl stosowny komunikat w zależności od tego, czy użytkownik jest 
      //administratorem, czy nie, a także w zależności od tego, czy jest to kontrola
      //występowania w module licencji, czy klucza sprzętowego
      ILicence lic = null;
      CResult.Verify(FLicencing.GetRegisteredLicenceByPrefix(str, out lic));
      
      // The module for `ApplicationFuncionality.None` supplies the name used in every message; if
      // it is missing or needs no licence, nothing is reported.
      ILicenceableModule module = ApplicationLineResourcesManager.GetLicenceableModuleByFunctionality(ApplicationFuncionality.None);

      if (module == null || !module.RequireLicenceToRun)
        return;


      string message = string.Empty;

      if (lic != null)
        switch (registrationStatus)
        {
          //nie udało się zarejestrować klucza sprzętowego
          case LicenceEventType.DriverError:
            // A hardware-key licence reports a failed key registration; any other licence reports
            // a read error with its `ErrorInfo` appended when present.
            if (lic.HardKey)
            {
              message = string.Format("W module {0} nie powiodło się zerejestrowanie na kluczu licencji o numerze seryjnym {1}",
          module.LicensingInfo.Name, lic.LicenceNumber);
            }
            else
            {
              message = string.Format("W module {0} odczyt aktywnej licencji {1} zakończył się błędem",
          module.LicensingInfo.Name, lic.LicenceNumber);

              if (!string.IsNullOrEmpty(lic.ErrorInfo))
                message = message + string.Format(": {0}", lic.ErrorInfo);
            }
            break;

          // Expired and inactive licences share one message, with `ErrorInfo` added only when it
          // is non-empty.
          case LicenceEventType.LicenceExpired:
          case LicenceEventType.LicenceIsNotActive:
            if (!string.IsNullOrEmpty(lic.ErrorInfo))
              message = string.Format("W module {0} wygasła licencja {1}: {2}",
                module.LicensingInfo.Name, lic.LicenceNumber, lic.ErrorInfo);
            else
              message = string.Format("W module {0} wygasła licencja {1}",
            module.LicensingInfo.Name, lic.LicenceNumber);

            break;

          // An expiring licence only shows a warning and leaves `message` empty, so no
          // configuration prompt follows; when the reminder lookup fails, a fallback text is used.
          case LicenceEventType.Expiring:
            string infoTXT = "";

            if (FLicencing.GetLicenceExpiringReminderText(lic, lic.LicenceNumber, out infoTXT).Error)
              infoTXT = String.Format("W dniu jutrzejszym licencja odpowiadająca modułowi {0} stanie się nieaktualna", lic.LicenceNumber);

            if (!string.IsNullOrEmpty(infoTXT))
              Messenger.ShowWarning(infoTXT);

            break;

          //normalny status uruchomionego modułu
          case LicenceEventType.StatusOk:
            // Even a normal status gives a prompt if the licence carries error info.
            if (!string.IsNullOrEmpty(lic.ErrorInfo))
            {
              message = string.Format("W module {0} odczyt aktywnej licencji {1} zakończył się błędem: {2}",
                module.LicensingInfo.Name, lic.LicenceNumber, lic.ErrorInfo);
            }
            break;
          // These statuses are deliberately silent and leave the message empty.
          case LicenceEventType.Unknown:
          case LicenceEventType.KeyConnected:
          case LicenceEventType.KeyDisconnected:
          case LicenceEventType.KeyIsAlternate:
            break;
        }
      else      
      {
        //aplikacja nie miała licencji
        //jeżeli aplikacja się nie połączyła (np. z powodu braku licencji, którą próbowaliśmy zapisać)
        // i nie ma nic w rejestrze, to _nie_ manipuluj z powrotem rejestrem
        if (FCommonServer.CurrentSessionOpened)
        {
          // Both the stored number and the activation code must be non-empty before a new licence
          // with a fresh identifier is built from them.
          string numberLic = LicenceablePluginsStore.GetStoredLicenceNumber();
          string codeLic = LicenceablePluginsStore.GetStoredActivationCode();

          if (!string.IsNullOrEmpty(numberLic) && !string.IsNullOrEmpty(codeLic))
          {
            lic = new CLicence();
            lic.ID = new CIdentifier(Guid.NewGuid());
            lic.LicenceNumber = numberLic;
            lic.ActivationCode = codeLic;

            //usuń skojarzenie z rejestrem - dalej korzystamy już z zapisanego
            //a nie z rejestru, a stąd i tak usunięto by po restarcie aplikacji i znów pojawił się problem
            LicenceablePluginsStore.ClearedStoredLicence();

            // The stored entry was cleared before saving, so it is used up even when `SaveLicence`
            // fails; in that case control falls through to the "no licence" message.
            if (FLicencing.SaveLicence(lic).Success)
              //zapisano lub wyłączono licencję i połączono z nią
              //nie kontynuuj analizy tego zdarzenia
              return;
          }
        }

        message = string.Format("W module {0} nie ma licencji lub jest oznaczona jako niewidoczna", module.LicensingInfo.Name);
      }

      // An empty message means nothing to report. Otherwise a Yes answer opens the licence dialog
      // titled with the module name.
      if (!string.IsNullOrEmpty(message))
        if (Messenger.AskYesNo(string.Format("{0}\nCzy chcesz zmienić ustawienia licencji?", message)) == MessengerResult.Yes)
          _LicenceConfiguration(module.LicensingInfo.Name + ": licencje");
    }

    #endregion
    #endregion
  }

}
