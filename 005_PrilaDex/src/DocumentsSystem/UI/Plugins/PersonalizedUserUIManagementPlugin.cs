/*
 * Supplies the user-interface side of personalized-user management: yes/no confirmations, an
 * add-user wizard and a change-password dialog. Each confirmation picks singular or plural text
 * from `multiple` and reports the answer through an out flag. The add and password methods, and
 * the unblock confirmation, catch exceptions into the returned `CResult` instead of letting them
 * escape. The nested `ChangePassWizard` redisplays its form after a wrong old password, keeping
 * what the user typed. `AddNewUserWizard` collects details and permissions and saves them in one
 * transaction scope.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Symfonia.Common.Defs;
using Symfonia.Common.Users;
using Symfonia.Common.UI.Controls;

using PrilaDex;
using PrilaDex.Tools;
using PrilaDex.DocumentsSystem.Interfaces;
using PrilaDex.DocumentsSystem.UI;
using PrilaDex.DocumentsSystem.UI.Controls;
using PrilaDex.DocumentsSystem.Services.Facades;
using PrilaDex.UI;
using PrilaDex.UI.Forms;

namespace PrilaDex.DocumentsSystem.UI.Plugins
{
  class PersonalizedUserUIManagementPlugin : IPersonalizedUserUIProviderPlugin
  {
    /// <summary>
    /// `confirm` stays false unless the user answers Yes; this method itself adds no errors to the
    /// result.
    /// </summary>
    public IResult ConfirmDeleteUser(bool multiple, out bool confirm)
    {
      CResult result = new CResult("UIUserPlugin.ConfirmDeleteUser");

      confirm = false;

      if (MessengerResult.Yes == Messenger.AskYesNo(multiple ? 
        EdsTextResource.ConfirmUsersDelete : EdsTextResource.ConfirmUserDelete))
        confirm = true;

      return result;
    }

    /// <summary>
    /// Same pattern as deletion, using the blocking texts.
    /// </summary>
    public IResult ConfirmBlockUser(bool multiple, out bool confirm)
    {
      CResult result = new CResult("UIUserPlugin.ConfirmBlockUser");

      confirm = false;

      if (MessengerResult.Yes == Messenger.AskYesNo(multiple ? 
        EdsTextResource.ConfirmUsersBlock : EdsTextResource.ConfirmUserBlock))
        confirm = true;

      return result;
    }

    /// <summary>
    /// Unlike the two methods above, an exception from the dialog is captured in the result, and
    /// `confirm` then stays false.
    /// </summary>
    public IResult ConfirmUnblockUser(bool multiple, out bool confirm)
    {
      CResult result = new CResult("UIUserPlugin.ConfirmBlockUser");

      confirm = false;

      try
      {
        if (MessengerResult.Yes == Messenger.AskYesNo(multiple ? 
          EdsTextResource.ConfirmUsersUnblock : EdsTextResource.ConfirmUserUnblock))
          confirm = true;
      }
      catch (Exception e)
      {
        result.Add(e);
      }


      return result;
    }

    public IResult ProvideAddNewUserData()
    {
      CResult result = new CResult("UIUserPlugin.ProvideAddNewUserData");

      try
      {
        // `WizardService` drives the wizard; saving happens in `AddNewUserWizard.Perform`, which
        // shows its own outcome.
        WizardService.Show(new AddNewUserWizard());
      }
      catch (Exception e)
      {
        result.Add(e);
      }

      return result;
    }

    public IResult ChangeCurrentUserPassword()
    {
      CResult result = new CResult("UIUserPlugin.ChangeCurrentUserPassword");
      try
      {
        // Whatever errors the password loop collected are merged into this method's result.
        result.Add(new ChangePassWizard()._Start());
      }
      catch (Exception e)
      {
        result.Add(e);
      }
      return result;
    }

    private class ChangePassWizard
    {
      /// <summary>
      /// Fresh GUID strings serve as the field keys for the form and for the dictionary it returns,
      /// so the three entries cannot collide.
      /// </summary>
      string _old, _new1, _new2;

      internal ChangePassWizard()
      {
        _old = Guid.NewGuid().ToString();
        _new1 = Guid.NewGuid().ToString();
        _new2 = Guid.NewGuid().ToString();
      }

      internal IResult _Start()
      {
        CResult result = new CResult("ChangePasswordWizard");

        try
        {
          List<IInteligentTextValue> iniValues = new List<IInteligentTextValue>();
          iniValues.Add(new InteligentTextValue(_old, "Stare hasło", true));
          iniValues.Add(new InteligentTextValue(_new1, "Nowe hasło", true));
          iniValues.Add(new InteligentTextValue(_new2, "Potwierdzenie hasła", true));

          Dictionary<string, string> iniParams;
          // Repeats until the change succeeds, the user cancels, or the result check fails.
          while (true)
          {
            if (DialogResult.OK == InteligentValuesForm.ShowFormValues("Zmiana hasła", "150504", iniValues, out iniParams))
            {
              CResult subResult = new CResult(_Perform(iniParams));

              if (subResult.Success)
              {
                break;
              }

              // A wrong old password comes back as `UsersUserNotFoundException`. It is shown as an
              // error, removed from `subResult`, and the fields are rebuilt pre-filled with the
              // values just entered.
              Exception[] userNotFoundErrors = subResult.GetErrors(true, typeof(UsersUserNotFoundException));
              if (userNotFoundErrors != null && userNotFoundErrors.Length != 0)
              {
                Messenger.ShowError("Stare hasło jest błędne.");
                subResult.RemoveError(userNotFoundErrors);
                iniValues.Clear();
                iniValues.Add(new InteligentTextValue(_old, "Stare hasło", true, iniParams[_old]));
                iniValues.Add(new InteligentTextValue(_new1, "Nowe hasło", true, iniParams[_new1]));
                iniValues.Add(new InteligentTextValue(_new2, "Potwierdzenie hasła", true, iniParams[_new2]));
              }

              // If the check on `subResult` fails, the loop ends with its outcome held in
              // `result`. After a wrong old password, with that error removed, the loop continues
              // and the form reappears.
              if (!result.Check(subResult).Success)
              {
                break;
              }
            }
            else
            {
              break;
            }
          }
        }
        catch (Exception e)
        {
          result.Add(e);
        }

        return result;
      }

      private IResult _Perform(Dictionary<string, string> parameter)
      {
        // The values are read by the same GUID keys used to build the form; a success message is
        // shown here, so callers need only `Success`.
        IResult result = PersonalizedUserService.ChangeCurrentUserPassword(parameter[_old], parameter[_new1], parameter[_new2]);
        
        if (result.Success)
          Messenger.ShowMessage("Hasło użytkownika zostało zmienione.");

        return result;
      }
    }

    private class AddNewUserWizard : CWizard
    {
      /// <summary>
      /// The user object is created in the constructor, so the details step edits it directly and
      /// `Perform` saves that same instance.
      /// </summary>
      IPersonalizedUser user;
      UserDetails details= new UserDetails();
      UserRightEditor rights = new UserRightEditor();

      public AddNewUserWizard()
      {
        SCTUtility.Verify(PersonalizedUserService.NewPersonalizedUser(out user));
        details.User = user;
        details.ShowActivity = false;
        Steps.Add(0, new CustomWizardStep<UserDetails>("Dane użytkownika", details, _FinishUserDataStep));
        
        DSDefPermissions.DefPermissionsDataTable defPermisionTable;
        // The grouped permission table goes into the rights editor, and `Perform` later reads back
        // `rights.Table` with the user's changes.
        SCTUtility.Verify(ListedUserService.GetGrouppedPermissionTable(out defPermisionTable));
        rights.Table = defPermisionTable;
        Steps.Add(1, new CustomWizardStep<UserRightEditor>("Uprawnienia", rights, _FinishUserPermisionsStep));
        
        Steps.Add(2, new TextWizardStep("Zakończenie", "Potwierdź dodanie nowego użytkownika."));
        
        Title = "Nowy użytkownik";
        Description = "Dodawanie nowego użytkownika";
        HelpKeyWord = "150204";
      }

      public override void Perform()
      {
        CResult result = new CResult("AddNewUserWizard.Perform");

        try
        {
          // `scope.Complete` is the last statement, so an exception from any verify call skips it
          // and lands in the catch.
          using (TransScope scope = new TransScope())
          {
            // zapisanie ustawień uprawnień użytkownika i uprawnień do paczek
            result.AddAndVerify(PersonalizedUserService.Save(user));
            // Besides the chosen permissions, the new user always gets the module-right operation
            // of the licensed module for `ApplicationFuncionality.None`.
            result.CheckAndVerify(FOPermissions.GrantAccess(user.Id, new IOperation[] { 
            ApplicationLineResourcesManager.GetLicenceableModuleByFunctionality(ApplicationFuncionality.None).ModuleRightOperation }, true));
            result.CheckAndVerify(ListedUserService.SetPermissionForUser(user.Id, rights.Table));
            scope.Complete();
          }
        }
        catch (Exception e) 
        { 
          result.Add(e);
        }
        
        // The result is shown whether it holds errors or not.
        Messenger.ShowResult(result);
      }

      /// <summary>
      /// The details step advances only when the control validates; the permissions step always
      /// allows moving on.
      /// </summary>
      private bool _FinishUserDataStep() { return details.ValidateControl(); }

      private bool _FinishUserPermisionsStep() { return true; }
    }
  }
}
