/*
 * Runs the user-administration dialogs. Each user action first checks the admin role or the login
 * state, then asks the UI provider plugin or a message box for data or confirmation, and then
 * passes the action to PersonalizedUserService for each selected user. Initialize has to set a
 * plugin before the methods that call userUIProvider; with none set, those calls throw
 * NullReferenceException, which lands in the returned result. The delete, block and unblock
 * wizards stop at the first user whose action fails, after the earlier users have already been
 * handled.
 */
using System;
using Symfonia.Common.Defs;
using PrilaDex.DocumentsSystem.Interfaces;
using PrilaDex.DocumentsSystem.Services.ListedTypes.LorvomexAdministrationUser;
using Symfonia.Common.Users;
using PrilaDex.DocumentsSystem.Services.Resources;
using Symfonia.Common.Subjects.Company;
using System.Collections.Generic;
using PrilaDex.Security.Signatures;
using Symfonia.Common.StructTree.StructDef;
using PrilaDex.DocumentsRepository.Definitions;
using PrilaDex.PdfSigningDllTools.Resources;
using Symfonia.Common.Subjects.Contractors;
using PrilaDex.ElectronicTaxDeclarations.Definitions;
using Symfonia.Common.StructTree.Struct;
using Licencing = PrilaDex.OnlineLicencing.Interfaces;

namespace PrilaDex.DocumentsSystem.Services.Facades
{
    /// <summary>
    /// Warstwa ułatwiająca obsługę okien Sage z UI
    /// </summary>
    public static class PersonalizedUsersWizardService
    {
        /// <summary>
        /// Ostatnio zainicjalizowany plugin użytkownika w systemie
        /// </summary>
        static IPersonalizedUserUIProviderPlugin userUIProvider = null;

        #region Metody inicjalizacji

        /// <summary>
        /// Procedura inicjuje elementy potrzebne do prawidłowego działania warstwy serwisu.
        /// 
        /// </summary>
        /// <param name="userDataProviderPlugin">Plugin potrzebny do wyświetlania okien UI</param>
        /// <returns>Wynik operacji.</returns>
        public static IResult Initialize(IPersonalizedUserUIProviderPlugin userDataProviderPlugin)
        {
            CResult result = new CResult("PersonalizedUserService.Initialize");

            try
            {
                // A null plugin is ignored and the previous one stays in place. A non-null plugin
                // replaces it, so the last one passed in is used.
                if (userDataProviderPlugin != null)
                    userUIProvider = userDataProviderPlugin;
            }
            catch (Exception error)
            {
                result.Add(error);
            }

            return result;
        }
        #endregion

        #region Metody warstwy aplikacyjnej
        /// <summary>
        /// Metoda wywołuje kreator dodawania użytkownika
        /// </summary>
        /// <returns></returns>
        public static IResult AddUserWizard()
        {
            CResult result = new CResult("PersonalizedUserService.AddUserWizard");
            try
            {
                // If the admin check fails, the method returns before the provider's add-user
                // dialog is shown.
                if (FRoles.HasAdminRole().Error) return result;

                if (result.Add(userUIProvider.ProvideAddNewUserData()).Error) return result;
            }
            catch (Exception error)
            {
                result.Add(error);
            }

            return result;
        }

        /// <summary>
        /// Metoda wywołuje kreator usunięcia hasła użytkownika
        /// </summary>
        /// <returns></returns>
        public static IResult ResetPasswordWizard(IIdentifier userId)
        {
            CResult result = new CResult("PersonalizedUserService.ChangePasswordWizard");
            try
            {
                if (FRoles.HasAdminRole().Error) return result;

                IUser user;
                if (result.Add(FUsers.GetUser(userId, out user)).Error) return result;
                // A missing user and a Windows-authenticated user both throw, and the catch below
                // turns either case into an error result.
                if (user == null) throw new Exception(ErrorsResource.UserNotExists);
                if (user.Authentication == UserAuthenticationMode.Windows) throw new Exception(ErrorsResource.CanNotChangePasswordForIntegratedUser);

                // The password is reset only on an explicit Yes. Any other answer ends the method
                // with a result that has no error.
                if (Messenger.AskYesNo("Czy na pewno chcesz usunąć hasło użytkownika?") == MessengerResult.Yes)
                    if (result.Add(PersonalizedUserService.ResetPassword(userId)).Error) return result;
            }
            catch (Exception error)
            {
                result.Add(error);
            }

            return result;
        }

        /// <summary>
        /// Metoda wywołuje kreator zmiany hasła obecnego użytkownika
        /// </summary>
        /// <returns></returns>
        public static IResult ChangeCurrentUserPassword()
        {
            CResult result = new CResult("PersonalizedUserService.ChangeCurrentUserPassword");
            try
            {
                // The current user id is read without a new logon. The same existence and
                // authentication checks as in ResetPasswordWizard run before the plugin's dialog
                // opens.
                if (!FLoginService.IsAnyUserLoggedIn()) throw new Exception(ErrorsResource.PasswordCannotBeChangedUserNotLogged);

                IIdentifier userId;
                if (result.Add(FLoginService.GetCurrentUserIdWithoutLogon(out userId)).Error) return result;

                IUser user;
                if (result.Add(FUsers.GetUser(userId, out user)).Error) return result;
                if (user == null) throw new Exception(ErrorsResource.UserNotExists);
                if (user.Authentication == UserAuthenticationMode.Windows) throw new Exception(ErrorsResource.CanNotChangePasswordForIntegratedUser);

                if (result.Add(userUIProvider.ChangeCurrentUserPassword()).Error) return result;
            }
            catch (Exception error)
            {
                result.Add(error);
            }

            return result;
        }

        /// <summary>
        /// Metoda wyświetla okno potwierdzenia przed usunięciem użytkownika.
        /// </summary>
        /// <param name="users">Lista użytkowników do usunięcia</param>
        /// <returns></returns>
        public static IResult DeleteUserWizard(List<LorvomexAdministrationUserElement> users)
        {
            CResult result = new CResult("PersonalizedUserService.DeleteUserWizard");
            try
            {
                if (FRoles.HasAdminRole().Error) return result;
                bool confirm;
                // The plugin is told whether more than one user is selected, so three users pass
                // true. Declining returns a result with no error, and nobody is deleted.
                if (result.Add(userUIProvider.ConfirmDeleteUser(users.Count > 1, out confirm)).Error || !confirm) return result;

                // Users are deleted one at a time by their Guid. The first failure stops the loop,
                // after the earlier users have already been passed to DeleteUser.
                foreach (LorvomexAdministrationUserElement user in users)
                    if (result.Add(PersonalizedUserService.DeleteUser(new CIdentifier(user.Identifier))).Error) return result;
            }
            catch (Exception error)
            {
                result.Add(error);
            }

            return result;
        }

        /// <summary>
        /// Metoda wyświetla okno potwierdzenia przed blokowaniem użytkownika.
        /// </summary>
        /// <param name="users">Lista użytkowników do zablokowania</param>
        /// <returns></returns>
        public static IResult BlockUserWizard(List<LorvomexAdministrationUserElement> users)
        {
            CResult result = new CResult("PersonalizedUserService.BlockUserWizard");
            try
            {
                if (FRoles.HasAdminRole().Error) return result;
                IIdentifier curUserId;
                string curUserName;
                // If the current user cannot be read, a BadResultException is thrown, and the
                // catch below adds it to the result.
                if (result.Add(FLoginService.GetCurrentUserNameAndId(out curUserId, out curUserName)).Error)
                    throw new BadResultException(result);

                // The logged-in user is checked before any confirmation. If any selected user
                // matches by Guid, a message is shown and none of the selected users is blocked.
                foreach (LorvomexAdministrationUserElement user in users)
                {
                    if (user.Identifier == curUserId.GuidId)
                    {
                        Messenger.ShowMessage("Nie można zablokować aktualnie zalogowanego użytkownika.");
                        return result;
                    }
                }

                bool confirm;
                // The confirmation works as in DeleteUserWizard: true for more than one user, and
                // declining blocks no one.
                if (result.Add(userUIProvider.ConfirmBlockUser(users.Count > 1, out confirm)).Error || !confirm) return result;

                foreach (LorvomexAdministrationUserElement user in users)
                    if (result.Add(PersonalizedUserService.BlockUser(new CIdentifier(user.Identifier))).Error) return result;
            }
            catch (Exception error)
            {
                result.Add(error);
            }

            return result;
        }

        /// <summary>
        /// Metoda wyświetla okno potwierdzenia przed odblokowywaniem użytkownika.
        /// </summary>
        /// <param name="users">Lista użytkowników do odblokowania</param>
        /// <returns></returns>
        public static IResult UnblockUserWizard(List<LorvomexAdministrationUserElement> users)
        {
            CResult result = new CResult("PersonalizedUserService.UnblockUserWizard");
            try
            {
                if (FRoles.HasAdminRole().Error) return result;

                bool confirm;
                // Unlike BlockUserWizard, there is no check against the logged-in user before the
                // confirmation.
                if (result.Add(userUIProvider.ConfirmUnblockUser(users.Count > 1, out confirm)).Error || !confirm) return result;

                foreach (LorvomexAdministrationUserElement user in users)
                    if (result.Add(PersonalizedUserService.UnblockUser(new CIdentifier(user.Identifier))).Error) return result;
            }
            catch (Exception error)
            {
                result.Add(error);
            }

            return result;
        }
        #endregion
    }
}
