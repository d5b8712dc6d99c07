/*
 * Static facade that manages application users together with the person records linked to them,
 * pairing each IUser with an IPerson as a PersonalizedUser. Most public methods build a CResult
 * named after the operation, feed it the results of FUsers, FPersons, FRoles and FLoginService
 * calls, stop at the first reported error, and record thrown exceptions in the result instead of
 * letting them escape. Creating, saving and deleting run inside a TransScope, and Complete is
 * reached only after every step has passed. Deletion first consults every handler subscribed to
 * Deleting. Listing goes through _GetUsers, which joins persons to users through the person-user
 * link table.
 */
using System;
using System.Collections.Generic;

using Symfonia.Common.Defs;
using Symfonia.Common.Users;
using Symfonia.Common.Subjects.Persons;
using Symfonia.Common.DAL;
using static Symfonia.Common.Subjects.DSSubjects;

using PrilaDex;
using PrilaDex.DocumentsSystem.Common;


namespace PrilaDex.DocumentsSystem.Services.Facades
{
  public static class PersonalizedUserService
  {

    #region internal classes: NotEncryptedPassword
    // #############################################
    /// <summary>
    /// NotEncryptedPassword
    /// </summary>
    private class NotEncryptedPassword : OneElementContainer<String>, IUserPassword
    {
      /// <summary>
      /// Initializes a new instance of the <see cref="NotEncryptedPassword"/> class.
      /// </summary>
      /// <param name="password">The password.</param>
      internal NotEncryptedPassword(String password)
        : base(password)
      {
      }

      /// <summary>
      /// Compares the with.
      /// </summary>
      /// <param name="passwordToCompare">The password to compare.</param>
      /// <returns></returns>
      public Boolean CompareWith(IUserPassword passwordToCompare)
      {
        // A plain counterpart is compared with string ==, which is an exact ordinal match. An
        // encrypted one gets the call back with this object as the argument, so that
        // implementation does the comparison.
        if (!passwordToCompare.Encrypted)
        {
          return this.Param1 == passwordToCompare.Password;
        }
        else
        {
          return passwordToCompare.CompareWith(this);
        }
      }

      /// <summary>
      /// Gets a value indicating whether this <see cref="NotEncryptedPassword"/> is encrypted.
      /// </summary>
      /// <value>
      /// <c>true</c> if encrypted; otherwise, <c>false</c>.
      /// </value>
      public Boolean Encrypted
      {
        // Always false for this wrapper, which holds the plain text in Param1; CompareWith relies
        // on this flag to tell plain values from encrypted ones.
        get { return false; }
      }

      /// <summary>
      /// Gets the last changed.
      /// </summary>
      /// <value>
      /// The last changed.
      /// </value>
      public DateTime LastChanged
      {
        // Returns the current time on every read, so two reads can differ; no change date is
        // stored.
        get { return SCTDateTime.Now; }
      }

      /// <summary>
      /// Gets the password.
      /// </summary>
      /// <value>
      /// The password.
      /// </value>
      public String Password
      {
        get { return this.Param1; }
      }
    }
    #endregion


    /// <summary>
    /// Validates the password.
    /// </summary>
    /// <param name="password">The password.</param>
    /// <param name="user">The user.</param>
    /// <returns></returns>
    public static IResult ValidatePassword(String password, IUser user)
    {
      // Loads the configured password policy and runs it on the plain-text password. The result
      // carries the policy's messages, and an error while fetching the policy stops the method
      // before validation.
      CResult result = new CResult("PersonalizedUserService.ValidatePassword");

      IPasswordPolicy policy;
      if (result.Add(FUsers.GetPasswordPolicy(out policy)).Error)
        return result;

      // Without a user the policy receives an empty CUser, so it never gets a null user.
      if (user == null)
        user = new CUser();

      if (result.Add(policy.Validate(new NotEncryptedPassword(password), user)).Error)
        return result;

      return result;
    }


    /// <summary>
    /// Checks the pesel.
    /// </summary>
    /// <param name="Pesel">The pesel.</param>
    /// <param name="correct">if set to <c>true</c> [correct].</param>
    /// <returns></returns>
    public static IResult CheckPesel(String Pesel, out Boolean correct)
    {
      // Pure pass-through; correct comes straight from FPersons.CheckPESEL.
      return FPersons.CheckPESEL(Pesel, out correct);
    }

    /// <summary>
    /// Gets the user by id.
    /// </summary>
    /// <param name="userId">The user id.</param>
    /// <param name="personalizedUser">The personalized user.</param>
    /// <returns></returns>
    public static IResult GetUserById(IIdentifier userId, out IPersonalizedUser personalizedUser)
    {
      CResult result = new CResult("PersonalizedUserService.GetUserById");
      personalizedUser = null;

      try
      {
        // Both lookups use the same userId, first the user record and then the person linked to
        // it. personalizedUser stays null unless both succeed.
        IUser user;
        if (result.Add(FUsers.GetUser(userId, out user)).Error)
          return result;

        IPerson person;
        if (result.Add(FPersons.GetPersonByUserId(userId, out person)).Error)
          return result;

        personalizedUser = new PersonalizedUser(user, person);
      }
      catch (Exception ex)
      {
        return result.Add(ex);
      }

      return result;
    }

    /// <summary>
    /// News the personalized user.
    /// </summary>
    /// <param name="personalizedUser">The personalized user.</param>
    /// <returns></returns>
    public static IResult NewPersonalizedUser(out IPersonalizedUser personalizedUser)
    {
      CResult result = new CResult("PersonalizedUserService.NewPersonalizedUser");
      personalizedUser = null;

      try
      {
        // Creates a new user and a new person and pairs them, but saves neither and does not link
        // them. Save writes both and adds the link when the person is not yet a user.
        using (TransScope tScope = new TransScope())
        {
          IUser user;
          if (result.Add(FUsers.NewUser(out user)).Error)
            return result;
          // Defaults for a fresh user are NetLogon authentication and not disabled; Save sets
          // NetLogon again in any case.
          user.Authentication = UserAuthenticationMode.NetLogon;
          user.Disabled = false;

          IPerson person;
          if (result.Add(FPersons.NewPerson(out person)).Error)
            return result;

          personalizedUser = new PersonalizedUser(user, person);

          if (!result.Error)
          {
            tScope.Complete();
          }
        }
      }
      catch (Exception ex)
      {
        result.Add(ex);
      }

      return result;
    }

    /// <summary>
    /// Adds the user.
    /// </summary>
    /// <param name="login">The login.</param>
    /// <param name="password">The password.</param>
    /// <param name="firstName">The first name.</param>
    /// <param name="surname">The surname.</param>
    /// <param name="pesel">The pesel.</param>
    /// <param name="activeFrom">The active from.</param>
    /// <param name="activeTo">The active to.</param>
    /// <param name="userAuthenticationMode">The user authentication mode.</param>
    /// <returns></returns>
    public static IResult AddUser(String login, String password, String firstName, String surname,
                                  String pesel, DateTime activeFrom, DateTime activeTo,
                                  UserAuthenticationMode userAuthenticationMode)
    {
      CResult result = new CResult("PersonalizedUserService.AddUser");

      try
      {
        // The user, the person and their link are written in one transaction scope. An early
        // return or an exception leaves the scope without Complete being called.
        using (TransScope tScope = new TransScope())
        {
          IUser user;
          if (result.Add(FUsers.NewUser(out user)).Error)
            return result;

          user.LoginName = login;
          // The password string is assigned as given; it is not run through ValidatePassword here.
          user.Password = password;
          user.ActiveFrom = activeFrom;
          user.ActiveTo = activeTo;
          user.Authentication = userAuthenticationMode;
          if (result.Add(FUsers.SaveUser(user)).Error)
            return result;


          IPerson person;
          if (result.Add(FPersons.NewPerson(out person)).Error)
            return result;

          person.Firstname = firstName;
          person.Surname = surname;
          person.Pesel = pesel;
          if (result.Add(FPersons.SavePerson(person)).Error)
            return result;

          // The link uses both Ids, so it comes after both saves.
          if (result.Add(FPersons.AddUserToPerson(person.Id, user.Id)).Error)
            return result;

          if (result.Success)
          {
            tScope.Complete();
          }

        }
      }
      catch (Exception ex)
      {
        result.Add(ex);
      }

      return result;
    }

    /// <summary>
    /// Checks the login is free.
    /// </summary>
    /// <param name="login">The login.</param>
    /// <param name="isFree">if set to <c>true</c> [is free].</param>
    /// <returns></returns>
    public static IResult CheckLoginIsFree(String login, out Boolean isFree)
    {
      CResult result = new CResult("PersonalizedUserService.CheckLoginIsFree");
      // Starts as free and is cleared only when the lookup by login yields a non-null, non-empty
      // identifier; a lookup that finds nothing leaves the login free.
      isFree = true;

      try
      {
        IIdentifier id = null;
        result.CheckAndVerify(FUsers.GetUser(login, out id));
        if (id != null && !CIdentifier.Empty.Equals(id))
          isFree = false;
      }
      catch (Exception ex)
      {
        result.Add(ex);
      }

      return result;
    }


    /// <summary>
    /// This method is only used by the SaveCommand and should not be arbitrarily changed.
    /// Saves the specified personalized user.
    /// </summary>
    /// <param name="personalizedUser">The personalized user.</param>
    /// <returns></returns>
    public static IResult Save(IPersonalizedUser personalizedUser)
    {
      CResult result = new CResult("PersonalizedUserService.Save");

      try
      {
        // All checks and writes share one transaction scope, which is completed only when result
        // holds no error at the end.
        using (TransScope tScope = new TransScope())
        {
          if (FRoles.HasAdminRole().Error)
            return result;

          // When either half is missing, nothing is written and the method goes straight to the
          // completion check.
          if (personalizedUser.User != null && personalizedUser.Person != null)
          {
            {
              #region interlock suspending the last active and last admin user
              // The guards apply only when the user is being disabled. The company must keep
              // another enabled user, and it must not lose its last user in the admin role.
              if (personalizedUser.User.Disabled)
              {
                IIdentifier userId = CIdentifier.Empty;

                // when creating user "result.Error" might be true if it's the first user
                // because user's admin role doesn't exist yet
                result.Check(FUsers.GetUser(personalizedUser.User.LoginName, out userId));

                // Reads every linked user from the store, where the user being edited still has
                // its stored state.
                List<IPersonalizedUser> users = null;
                if (result.Check(_GetUsers(out users, null, null)).Error)
                  return result;

                // verify if the last active user has been suspended
                bool anyActiveUser = true;
                // The flag stays true until some enabled user other than this one is found, and
                // with an empty userId any enabled user counts. Example: A is being disabled and B
                // is already disabled, so A is skipped by id, B is skipped by Disabled, and the
                // save is refused.
                foreach (IPersonalizedUser usr in users)
                {
                  if (!usr.User.Disabled && (CIdentifier.IsNullOrEmpty(userId) || usr.User.Id.CompareTo(userId) != 0))
                  {
                    anyActiveUser = false;
                    break;
                  }
                }

                if (anyActiveUser)
                {
                  result.Add(new Exception("Zmiana aktywności dla użytkownika nie powiodła się. W firmie musi pozostać przynajmniej jeden aktywny użytkownik."));
                  return result;
                }

                Boolean inRole;
                // Only a member of the FRoles.AUID role triggers the last-admin test.
                if (result.Check(FRoles.UserInRole(FRoles.AUID, userId, out inRole)).Error)
                  return result;

                if (inRole)
                {
                  Boolean isLast;
                  if (result.Add(FRoles.IsLastUserAdminRole(out isLast)).Error)
                    return result;

                  // The error recorded here keeps the final Complete from being called.
                  if (isLast)
                  {
                    result.Add(new Exception("Zmiana aktywności dla użytkownika nie powiodła się. W firmie musi pozostać przynajmniej jeden aktywny użytkownik z uprawnieniem do zarządzania użytkownikami."));
                  }
                }
              }
              #endregion

              // Authentication is reset to NetLogon on every save, overriding any other mode set
              // on the user.
              personalizedUser.User.Authentication = UserAuthenticationMode.NetLogon;
              if (result.Add(FUsers.SaveUser(personalizedUser.User)).Error)
                return result;

              if (result.Add(FPersons.SavePerson(personalizedUser.Person)).Error)
                return result;

              // A person not yet marked as a user is linked to this user. A person already linked
              // must belong to this same user, compared by GuidId, or the save is refused.
              if (!personalizedUser.Person.IsUser)
              {
                if (result.Add(FPersons.AddUserToPerson(personalizedUser.Person.Id, personalizedUser.User.Id)).Error)
                  return result;
              }
              else
              {
                IPerson person;
                if (result.Add(FPersons.GetPersonByUserId(personalizedUser.User.Id, out person)).Error)
                  return result;

                if (person.Id.GuidId != personalizedUser.Person.Id.GuidId)
                {
                  result.Add(new Exception("Osoba niezgodna z użytkownikiem"));
                  return result;
                }
              }
            }
          }

          if (result.Success)
          {
            tScope.Complete();
          }
        }
      }
      catch (Exception ex)
      {
        result.Add(ex);
      }

      return result;
    }


    /// <summary>
    /// Changes the password.
    /// </summary>
    /// <param name="oldPassword">The old password.</param>
    /// <param name="newPassword">The new password.</param>
    /// <param name="newPasswordConfirmation">The new password confirmation.</param>
    /// <returns></returns>
    public static IResult ChangeCurrentUserPassword(String oldPassword, String newPassword, String newPasswordConfirmation)
    {
      CResult result = new CResult("PersonalizedUserService.ChangeCurrentUserPasswordPassword");

      try
      {
        // Works only on the logged-in user. It needs a session and a new password that matches its
        // confirmation, and the old password must pass TryUser before ChangePassword is called
        // with both old and new values.
        if (!FLoginService.IsAnyUserLoggedIn())
          throw new Exception("Nie można dokonać zmiany hasła, brak zalogowanego użytkownika");

        if (newPassword != newPasswordConfirmation)
          throw new Exception("Podane hasła nie są zgodne");

        IIdentifier userId;
        if (result.Add(FLoginService.GetCurrentUserIdWithoutLogon(out userId)).Error)
          return result;        

        IUser user;
        if(result.Add(FUsers.GetUser(userId, out user)).Error)
          return result;

        if (user == null)
          throw new Exception("Wskazany użytkownik nie istnieje");
				// Verifies the old password for this login before any change is attempted.
				if (result.Add(FUsers.TryUser(user.LoginName, new CUserPassword(oldPassword), false)).Error)
					return result;


        result.CheckAndVerify(FUsers.ChangePassword(userId, new CUserPassword(oldPassword), new CUserPassword(newPassword)));
      }
      catch (Exception ex)
      {
        result.Add(ex);
      }

      return result;
    }

    /// <summary>
    /// Resets the password.
    /// </summary>
    /// <param name="userId">The user id.</param>
    /// <returns></returns>
    public static IResult ResetPassword(IIdentifier userId)
    {
      CResult result = new CResult("PersonalizedUserService.ChangePassword");

      try
      {
        if (FRoles.HasAdminRole().Error)
          return result;      

        IUser user;
        if (result.Add(FUsers.GetUser(userId, out user)).Error)
          return result;

        if (user == null)
          throw new Exception("Wskazany użytkownik nie istnieje");

        if (user.Authentication == UserAuthenticationMode.System)
          throw new Exception("Nie można zmienić hasła dla użytkownika systemowego.");

        // The reset stores an empty password through the ChangePassword overload that takes no old
        // password.
        if (result.Add(FUsers.ChangePassword(userId, new CUserPassword(String.Empty))).Error)
          return result;
      }
      catch (Exception ex)
      {
        result.Add(ex);
      }

      return result;
    }
    #region DeletingEvent

    /// <summary>
    /// Handlers subscribed to Deleting. DeleteUser calls each one with the user id before deleting
    /// and stops at the first result that reports an error, so a handler can veto the deletion.
    /// </summary>
    static private List<ReturnEventHandler<IResult, IIdentifier>> _canDelete = new List<ReturnEventHandler<IResult, IIdentifier>>();

    /// <summary>
    /// Occurs when [deleting].
    /// </summary>
    static public event ReturnEventHandler<IResult, IIdentifier> Deleting
    {
      // Adding the same delegate twice keeps one entry, and removing a delegate that is not in the
      // list does nothing. Equality is delegate equality, so the same method on the same target
      // counts as a duplicate.
      add
      {
        if (!_canDelete.Contains(value))
          _canDelete.Add(value);
      }
      remove
      {
        if (_canDelete.Contains(value))
          _canDelete.Remove(value);
      }
    }
    #endregion

    /// <summary>
    /// Deletes the user.
    /// </summary>
    /// <param name="userId">The user id.</param>
    /// <returns></returns>
    public static IResult DeleteUser(IIdentifier userId)
    {
      CResult result = new CResult("PersonalizedUserService.DeleteUser");

      try
      {
        // Handlers run before the transaction scope opens, so they are not part of it.
        foreach (ReturnEventHandler<IResult, IIdentifier> de in _canDelete)
        {
          if (result.Check(de(userId)).Error)
            return result;
        }
        using (TransScope tScope = new TransScope())
        {
          IUser user;
          // A missing user ends the method here with nothing deleted.
          if (result.Check(FUsers.GetUser(userId, out user)).Error || user == null)
            return result;

          // userId is replaced by the id read from the store, and that id is used for the
          // logged-in check and for every removal.
          userId = user.Id;

          // Deleting the user of the current session is refused; the exception is caught below,
          // and the scope is left without Complete.
          if (userId.Equals(CurrentLoginData.UserId))
          {
            throw new Exception(
              String.Format("Nie można usunąć użytkownika '{0}', ponieważ jest aktualnie zalogowany",
                            user.LoginName));
          }

          IPerson person;
          if (result.Check(FPersons.GetPersonByUserId(userId, out person)).Error)
            return result;

          // The person is first detached from the user and removed, and the user record is removed
          // after that. A user without a person goes straight to RemoveUser.
          if (person != null)
          {
            if (result.Check(FPersons.RemoveUserFromPerson(userId)).Error)
              return result;

            if (result.Check(FPersons.RemovePerson(person.Id)).Error)
              return result;
          }

          if (result.Check(FUsers.RemoveUser(userId)).Error)
            return result;          

          tScope.Complete();
        }
      }
      catch (Exception ex)
      {
        result.Add(ex);
      }

      return result;
    }

    /// <summary>
    /// Blocks the user.
    /// </summary>
    /// <param name="userId">The user id.</param>
    /// <returns></returns>
    public static IResult BlockUser(IIdentifier userId)
    {
      CResult result = new CResult("PersonalizedUserService.BlockUser");

      try
      {
        IUser user = null;

        if (result.Add(FUsers.GetUser(userId, out user)).Error)
          return result;

        if (user == null)
          throw new Exception("Wskazany użytkownik nie istnieje");

        // Blocking only sets Disabled and saves. Unlike Save, it skips the last-active-user and
        // last-admin checks.
        user.Disabled = true;

        if (result.Add(FUsers.SaveUser(user)).Error)
          return result;

      }
      catch (Exception ex)
      {
        result.Add(ex);
      }

      return result;
    }

    /// <summary>
    /// Unblocks the user.
    /// </summary>
    /// <param name="userId">The user id.</param>
    /// <returns></returns>
    public static IResult UnblockUser(IIdentifier userId)
    {
      CResult result = new CResult("PersonalizedUserService.BlockUser");

      try
      {
        IUser user = null;

        if (result.Add(FUsers.GetUser(userId, out user)).Error)
          return result;

        if (user == null)
        {
          throw new Exception("Wskazany użytkownik nie istnieje");
        }
        // Clears Disabled and saves; no role check is made.
        user.Disabled = false;

        if (result.Add(FUsers.SaveUser(user)).Error)
          return result;

      }
      catch (Exception ex)
      {
        result.Add(ex);
      }

      return result;
    }


    /// <summary>
    /// Gets the users.
    /// </summary>
    /// <param name="returnData">The return data.</param>
    /// <returns></returns>
    public static IResult GetUsers(out List<IPersonalizedUser> returnData, List<ICondition> extraConditions)
    {
      // Passes the conditions through with no GUID filter.
      return _GetUsers(out returnData, extraConditions, null);
    }

    /// <summary>
    /// Gets the users that user group contain.
    /// </summary>
    /// <param name="returnData">The return data.</param>
    /// <param name="userGuids">The user guids.</param>
    /// <returns></returns>
    public static IResult GetUsers(out List<IPersonalizedUser> returnData, List<System.Guid> userGuids)
    {
      CResult result = new CResult("PersonalizedUserService.GetUsers");

      returnData = new List<IPersonalizedUser>();

      // Null means no GUID filter. An empty list returns an empty result at once, so no IN
      // condition with zero values is built.
      if (userGuids != null && userGuids.Count == 0)
        return result;

      try
      {
        List<ICondition> extraConditions = null;
        if (userGuids != null)
        {
          extraConditions = new List<ICondition>();
          // The GUIDs become an IN condition on the GUID column of the users table, handled by the
          // other overload.
          extraConditions.Add(new CCondition(new UsersDataTable().GuidColumn, SSOperationType.IN, userGuids));
        }

        if (result.Check(GetUsers(out returnData, extraConditions)).Error)
          return result;
      }
      catch (Exception ex)
      {
        result.Add(ex);
      }

      return result;
    }

    /// <summary>
    /// Internals the get users.
    /// </summary>
    /// <param name="returnData">The return data.</param>
    /// <param name="extraConditions">The extra conditions.</param>
    /// <param name="userGuids">The user guids.</param>
    /// <returns></returns>
    private static IResult _GetUsers(out List<IPersonalizedUser> returnData, IList<ICondition> extraConditions, List<System.Guid> userGuids)
    {
      // Works in two steps. A join query finds the person id and user GUID of every linked pair
      // that meets the conditions; the persons are then loaded by those ids, and each one's user
      // is fetched by GUID. The list follows the order in which the persons are enumerated.
      CResult result = new CResult("PersonalizedUserService.GetUsers");

      returnData = new List<IPersonalizedUser>();

      if (userGuids != null && userGuids.Count == 0)
        return result;

      try
      {
        UsersDataTable users = new UsersDataTable();
        PersonsDataTable persons = new PersonsDataTable();
        PersonUsersDataTable personUsers = new PersonUsersDataTable();
        List<ICondition> conditions = new List<ICondition>();

        if (extraConditions != null)
          conditions.AddRange(extraConditions);

        if (userGuids != null)
        {
          conditions.Add(new CCondition(users.GuidColumn, SSOperationType.IN, userGuids));
        }        

        List<IJoinCriteria> joinCriteria = new List<IJoinCriteria>();
        // Both joins are inner, so persons without a user link and users without a person are left
        // out.
        joinCriteria.Add(new CJoinCriteria(persons.IdColumn, personUsers.PersonIdColumn, SSJoinType.INNER_JOIN));
        joinCriteria.Add(new CJoinCriteria(personUsers.UserGuidColumn, users.GuidColumn, SSJoinType.INNER_JOIN));

        List<IResultColumn> resultColumns = new List<IResultColumn>();
        String personIdAlias = "pIntId";
        String usrGuidAlias = "uGuid";
        resultColumns.Add(new CResultColumn(persons.IdColumn, personIdAlias));
        resultColumns.Add(new CResultColumn(users.GuidColumn, usrGuidAlias));

        IDALResult work = DALFExec.ExecuteCmd(DALMaker.MakeJoinReadRequest(persons,
                                                                           resultColumns.ToArray(),
                                                                           joinCriteria.ToArray(),
                                                                           conditions.ToArray(),
                                                                           null,
                                                                           null));
        if (result.Check(work).Error)
          return result;


        // The join read places its rows in a table named LastJoinRead of the returned data set.
        System.Data.DataTable workTable = work.ResultDataSet.Tables["LastJoinRead"];

        List<int> personIds = new List<int>();
        Dictionary<int, Guid> map = new Dictionary<int, Guid>();

        foreach (System.Data.DataRow row in workTable.Rows)
        {
          int personId = Convert.ToInt32(row[personIdAlias]);
          personIds.Add(personId);
          // Dictionary.Add throws on a repeated person id, so a person linked to two users ends
          // the call with that exception recorded in the result.
          map.Add(personId, (Guid)row[usrGuidAlias]);
        }

        // No matching pair means an empty list and a result with no error.
        if (personIds.Count == 0)
          return result;

        DREnumerable<CPerson> persTable;
        if (result.Check(FPersons.GetPersons(out persTable, new ICondition[] { new CCondition(persons.IdColumn, SSOperationType.IN, personIds)})).Error)
          return result;

        using (persTable)
          foreach (CPerson pers in persTable)
          {
            IUser user;
            Guid guid = map[pers.Id.IntId];

            // One user lookup is made per person, using the GUID taken from the join. A failed
            // lookup stops the loop and returns the list built so far together with the error.
            if (result.Check(FUsers.GetUser(new CIdentifier(guid), out user)).Error)
              return result;

            returnData.Add(new PersonalizedUser(user, pers));
          }

      }
      catch (Exception ex)
      {
        result.Add(ex);
      }

      return result;
    }

  }
}
