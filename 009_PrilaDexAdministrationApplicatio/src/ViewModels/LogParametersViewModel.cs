/*
 * Backs a form for choosing the database administrator and database user logins. It is a
 * DevExpress POCO view model: its virtual properties raise change notifications and call the
 * matching On...Changed methods. For each account, an ...Old flag chooses between an existing
 * login, which is tested against the server, and a new one, which must meet the password policy
 * and match its repeat field. Field edits run per-field checks that fill the ...Error strings.
 * ValidateOperation probes the server and runs the full checks, and when nothing fails, Save
 * copies the values into the injected ILogParametersModel.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using PrilaDex.Administration.ApplicationLayer.Properties;
using PrilaDex.Administration.Interfaces.Models;
using PrilaDex.Common.Styles.Generic.Validations;
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace PrilaDex.Administration.ApplicationLayer.ViewModels
{
    /// <summary>
    /// DevExpress generates a subclass that implements IDataErrorInfo. Instances must come from the
    /// POCO factory, or the virtual properties and On...Changed callbacks do nothing.
    /// </summary>
    [POCOViewModel(ImplementIDataErrorInfo = true)]
    public class LogParametersViewModel
    {
        internal IDispatcherService DispatcherService => this.GetService<IDispatcherService>();
        public LogParametersViewModel(ILogParametersModel logModel)
        {
            // 3 is the row span used when both accounts are existing logins. OnDBUserOldChanged
            // and OnDBAdminOldChanged switch it to 4 when either account is new.
            LineSpan = 3;
            LogParametersModel = logModel;
            TooltipPasswordPolicy = Properties.Resources.ServerPasswordPolicy;
        }

        public virtual bool HasErrors { get; set; }
        public virtual int FirstColumnWidth { get { return 89; } }
        public virtual ILogParametersModel LogParametersModel { get; set; }
        public virtual int FixedFieldWidth { get { return 310; } }
        public virtual int MinSettingsColWidth { get { return 220; } }
        public virtual bool AdmAndUsrChecked { get; set; }
        public virtual int LineSpan { get; set; }
        public virtual bool DBAdminOld { get; set; }
        [ValidationByProperty]
        public virtual string DBAdminName { get; set; }
        public virtual string DBAdminNameError { get; set; }
        [ValidationByProperty]
        public virtual string DBAdminPassword { get; set; }
        public virtual string DBAdminPasswordError { get; set; }
        [ValidationByProperty]
        public virtual string DBAdminPasswordRepeat { get; set; }
        public virtual string DBAdminPasswordRepeatError { get; set; }
        public virtual bool DBUserOld { get; set; }
        [ValidationByProperty]
        public virtual string DBUserName { get; set; }
        public virtual string DBUserNameError { get; set; }
        [ValidationByProperty]
        public virtual string DBUserPassword { get; set; }
        public virtual string DBUserPasswordError { get; set; }
        [ValidationByProperty]
        public virtual string DBUserPasswordRepeat { get; set; }
        public virtual string DBUserPasswordRepeatError { get; set; }
        /// <summary>
        /// Shown on a password field whenever ValidatePassword rejects that password.
        /// </summary>
        private const string passwordPolicyError = "Hasło nie spełnia polityki haseł serwera.";
        public virtual string TooltipPasswordPolicy { get; set; }
        public virtual string DefaultDBAdminName { get { return "SSDBAdmin"; } }
        public virtual string DefaultDBUserName { get { return "SSDBUser"; } }

        /// <summary>
        /// Fills in the default logins only while the form is untouched: both names must be empty
        /// or the defaults, and all four password fields must be empty. Assigning the properties
        /// goes through the generated setters, so the password assignments also reach the password
        /// check callbacks.
        /// </summary>
        public void Initialize()
        {
            if (String.IsNullOrEmpty(DBUserName) || DBUserName == "SSDBUser")
            {
                if (String.IsNullOrEmpty(DBUserPassword) &&
                    String.IsNullOrEmpty(DBUserPasswordRepeat))
                {
                    if (String.IsNullOrEmpty(DBAdminName) || DBAdminName == "SSDBAdmin")
                    {
                        if (String.IsNullOrEmpty(DBAdminPassword) &&
                            String.IsNullOrEmpty(DBAdminPasswordRepeat))
                        {
                            // When the checkbox is off, the fields are reset first, which marks
                            // both accounts as existing and clears every error before the defaults
                            // are written.
                            if (!AdmAndUsrChecked)
                            {
                                ClearAdmAndUsrFields();
                            }

                            // The repeat fields stay empty here; only the both-missing branch of
                            // ValidateOperation fills them.
                            AdmAndUsrChecked = false;
                            DBAdminName = "SSDBAdmin";
                            DBAdminPassword = "<db-admin-password>";
                            DBUserName = "SSDBUser";
                            DBUserPassword = "<db-user-password>";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Toggling the checkbox in either direction resets the names, passwords, Old flags and
        /// errors.
        /// </summary>
        protected void OnAdmAndUsrCheckedChanged()
        {
            ClearAdmAndUsrFields();
        }

        /// <summary>
        /// Switching the user between existing and new discards typed passwords and stale errors,
        /// then recomputes the span. The span is 3 only when both accounts are existing; for
        /// example, user Old true with admin Old false gives 4.
        /// </summary>
        protected void OnDBUserOldChanged()
        {
            DBUserPassword = "";
            DBUserPasswordRepeat = "";
            DBUserNameError = String.Empty;
            DBUserPasswordError = String.Empty;
            DBUserPasswordRepeatError = String.Empty;

            // Notifies the value properties after their error texts change, so bindings on them
            // refresh.
            this.RaisePropertyChanged((x) => DBUserName);
            this.RaisePropertyChanged((x) => DBUserPassword);
            this.RaisePropertyChanged((x) => DBUserPasswordRepeat);

            LineSpan = DBUserOld && DBAdminOld ? 3 : 4;
        }

        /// <summary>
        /// Admin counterpart of OnDBUserOldChanged, with the same reset and the same span rule.
        /// </summary>
        protected void OnDBAdminOldChanged()
        {
            DBAdminPassword = "";
            DBAdminPasswordRepeat = "";
            DBAdminNameError = String.Empty;
            DBAdminPasswordError = String.Empty;
            DBAdminPasswordRepeatError = String.Empty;

            this.RaisePropertyChanged((x) => DBAdminName);
            this.RaisePropertyChanged((x) => DBAdminPassword);
            this.RaisePropertyChanged((x) => DBAdminPasswordRepeat);

            LineSpan = DBUserOld && DBAdminOld ? 3 : 4;
        }

        protected void OnDBAdminNameChanged()
        {
            DBAdminNameValidation();
        }

        protected void OnDBUserNameChanged()
        {
            DBUserNameValidation();
        }

        /// <summary>
        /// Runs the policy check first. For a new login it then re-checks the repeat field, so a
        /// mismatch appears or clears as the main password changes.
        /// </summary>
        protected void OnDBAdminPasswordChanged()
        {
            ValidateAdminPassword();

            if(!DBAdminOld) {
                DBAdminPasswordRepeatValidation();
            }
        }

        /// <summary>
        /// Clears any name error, including the connection error set by ValidateOperation. The
        /// password policy applies only to a new login; an existing login's password is tested
        /// against the server in ValidateOperation instead.
        /// </summary>
        private void ValidateAdminPassword()
        {
            DBAdminNameError = String.Empty;
            this.RaisePropertyChanged((x) => DBAdminName);

            if (!DBAdminOld)
            {
                DBAdminPasswordError = !ValidatePassword(DBAdminName, DBAdminPassword) ?
                                        passwordPolicyError : String.Empty;
                this.RaisePropertyChanged((x) => DBAdminPassword);
            }
        }

        /// <summary>
        /// User counterpart of OnDBAdminPasswordChanged. For a new login it goes through the repeat
        /// handler, which runs the repeat check and then the policy check again.
        /// </summary>
        protected void OnDBUserPasswordChanged()
        {
            ValidateUserPassword();

            if(!DBUserOld) {
                OnDBUserPasswordRepeatChanged();
            }
        }

        private void ValidateUserPassword()
        {
            DBUserNameError = String.Empty;
            this.RaisePropertyChanged((x) => DBUserName);

            if (!DBUserOld)
            {
                DBUserPasswordError = !ValidatePassword(DBUserName, DBUserPassword) ?
                                        passwordPolicyError : String.Empty;
                this.RaisePropertyChanged((x) => DBUserPassword);
            }
        }

        /// <summary>
        /// Repeat edits also re-run the main password check, so both error texts stay in step.
        /// </summary>
        protected void OnDBAdminPasswordRepeatChanged()
        {
            DBAdminPasswordRepeatValidation();
            ValidateAdminPassword();
        }

        protected void OnDBUserPasswordRepeatChanged()
        {
            DBUserPasswordRepeatValidation();
            ValidateUserPassword();
        }

        /// <summary>
        /// Returns true and sets the empty-name message only while the checkbox is on and the name
        /// is null or empty; in every other case the error is cleared.
        /// </summary>
        private bool DBAdminNameValidation()
        {
            bool error = AdmAndUsrChecked &&
                           string.IsNullOrEmpty(DBAdminName);
            DBAdminNameError = error ? Properties.Resources.UserNameEmpty : string.Empty;
            this.RaisePropertyChanged((x) => DBAdminName);
            return error;
        }

        private bool DBUserNameValidation()
        {
            bool error = AdmAndUsrChecked &&
                           string.IsNullOrEmpty(DBUserName);
            DBUserNameError = error ? Properties.Resources.UserNameEmpty : string.Empty;
            this.RaisePropertyChanged((x) => DBUserName);
            return error;
        }

        /// <summary>
        /// Null and empty are treated as equal by mapping both to empty before the ordinal Equals.
        /// For example, "abc" against null is a mismatch, but null against "" is not. No error is
        /// reported while the checkbox is off or for an existing login.
        /// </summary>
        private bool DBAdminPasswordRepeatValidation()
        {
            bool error = AdmAndUsrChecked && !DBAdminOld &&
                           !(DBAdminPassword ?? string.Empty).Equals(DBAdminPasswordRepeat ?? string.Empty);
            DBAdminPasswordRepeatError = error ? Properties.Resources.PasswordCheck : string.Empty;
            this.RaisePropertyChanged((x) => DBAdminPasswordRepeat);
            return error;
        }

        private bool DBUserPasswordRepeatValidation()
        {
            bool error = AdmAndUsrChecked && !DBUserOld &&
                           !(DBUserPassword ?? string.Empty).Equals(DBUserPasswordRepeat ?? string.Empty);
            DBUserPasswordRepeatError = error ? Properties.Resources.PasswordCheck : string.Empty;
            this.RaisePropertyChanged((x) => DBUserPasswordRepeat);
            return error;
        }

        /// <summary>
        /// Returns true for a null password, so an unset field shows no policy error. Otherwise the
        /// password needs 8 to 128 characters, must not contain the user name (an ordinal,
        /// case-sensitive test), and must cover at least three of four classes: upper case, lower
        /// case, digit and listed symbol. For example, "Abcdefg1" for SSDBUser scores 3 and passes,
        /// "abcdefgh" scores 1 and fails, and an empty string fails on length.
        /// </summary>
        private bool ValidatePassword(string userName, string password)
        {
            if (password == null)
                return true;
            var regexItem = new Regex("[!@#$%^&*()_+=\\[{\\]};:<>|./?,-]");
            bool noWhiteSpace = true;
            if (!string.IsNullOrEmpty(userName))
            {
                // noWhiteSpace holds the user-name test: it is false when the password contains
                // the name, and the test is skipped for an empty name.
                noWhiteSpace = !password.Contains(userName);
            }
            bool passwordLength = (password.Length >= 8 && password.Length <= 128);
            // Each class counts as 0 or 1, however many characters match it.
            int upperCaseCount = (password.Count(c => Char.IsUpper(c)) > 0) ? 1 : 0;
            int lowerCaseCount = (password.Count(c => Char.IsLower(c)) > 0) ? 1 : 0;
            int numberCount = (password.Count(c => Char.IsDigit(c)) > 0) ? 1 : 0;
            int specialCharCount = regexItem.IsMatch(password) ? 1 : 0;

            // Account password policy requirements

            return (noWhiteSpace && passwordLength &&
                    (upperCaseCount + lowerCaseCount + numberCount + specialCharCount) >= 3);
        }

        /// <summary>
        /// Copies the chosen values into the shared model. The repeat fields serve only for
        /// checking and are not copied.
        /// </summary>
        public void Save()
        {
            LogParametersModel.AdmAndUsrChecked = AdmAndUsrChecked;
            LogParametersModel.DBAdminName = DBAdminName;
            LogParametersModel.DBAdminOld = DBAdminOld;
            LogParametersModel.DBAdminPassword = DBAdminPassword;
            LogParametersModel.DBUserName = DBUserName;
            LogParametersModel.DBUserOld = DBUserOld;
            LogParametersModel.DBUserPassword = DBUserPassword;
        }

        /// <summary>
        /// Runs the four checkbox-dependent checks for their side effects. The results are
        /// discarded, and the password policy is not applied here.
        /// </summary>
        public void ValidateProperties()
        {
            DBAdminNameValidation();
            DBUserNameValidation();
            DBAdminPasswordRepeatValidation();
            DBUserPasswordRepeatValidation();
        }

        /// <summary>
        /// Passes no handler, so result stays false and the call always ends by saving; it never
        /// reports an error.
        /// </summary>
        public bool SetDefaultUsers(string serverName, string userName, string userPassword, bool windowsAuthentication)
        {
            return ValidateOperation(serverName, userName, userPassword, windowsAuthentication, null, useDefaulUsers: true);
        }

        /// <summary>
        /// Uses ValidateOperation(string) as the handler. A true result means a check failed, and
        /// then nothing is saved.
        /// </summary>
        public bool ValidateOperation(string serverName, string userName, string userPassword, bool windowsAuthentication, bool useDefaulUsers)
        {
            return ValidateOperation(serverName, userName, userPassword, windowsAuthentication, ValidateOperation, useDefaulUsers);
        }

        /// <summary>
        /// Probes the server for the two default logins using the caller's credentials. If neither
        /// exists, both are marked new, the defaults are written (repeats included) and saved. If
        /// both exist, both are marked existing with the default names and passwords, and then the
        /// handler runs. If only one of the two exists, just the handler runs on the current
        /// values. With useDefaulUsers false, only the handler runs.
        /// </summary>
        private bool ValidateOperation(string serverName, string userName, string userPassword, bool windowsAuthentication, Func<string, bool> validationHandler, bool useDefaulUsers)
        {
            bool result = false;
            if (useDefaulUsers)
            {
                if (!DBAdministrator.CheckIfLoginExists("SSDBAdmin", serverName, userName, userPassword, windowsAuthentication))
                {
                    if (!DBAdministrator.CheckIfLoginExists("SSDBUser", serverName, userName, userPassword, windowsAuthentication))
                    {
                        DBAdminOld = false;
                        DBUserOld = false;
                        this.RaisePropertyChanged((x) => DBAdminOld);
                        this.RaisePropertyChanged((x) => DBUserOld);
                        DBAdminName = "SSDBAdmin";
                        DBAdminPassword = "<db-admin-password>";
                        DBAdminPasswordRepeat = "<db-admin-password>";
                        DBUserName = "SSDBUser";
                        DBUserPassword = "<db-user-password>";
                        DBUserPasswordRepeat = "<db-user-password>";
                        this.RaisePropertyChanged((x) => DBAdminName);
                        this.RaisePropertyChanged((x) => DBAdminPassword);
                        this.RaisePropertyChanged((x) => DBAdminPasswordRepeat);
                        this.RaisePropertyChanged((x) => DBUserName);
                        this.RaisePropertyChanged((x) => DBUserPassword);
                        this.RaisePropertyChanged((x) => DBUserPasswordRepeat);
                        Save();
                    }
                    else
                    {
                        if (validationHandler != null)
                        {
                            result = validationHandler(serverName);
                        }
                    }
                }
                else
                {
                    if (DBAdministrator.CheckIfLoginExists("SSDBUser", serverName, userName, userPassword, windowsAuthentication))
                    {
                        DBAdminOld = true;
                        DBUserOld = true;
                        this.RaisePropertyChanged((x) => DBAdminOld);
                        this.RaisePropertyChanged((x) => DBUserOld);
                        DBAdminName = "SSDBAdmin";
                        DBAdminPassword = "<db-admin-password>";
                        DBUserName = "SSDBUser";
                        DBUserPassword = "<db-user-password>";
                        this.RaisePropertyChanged((x) => DBAdminName);
                        this.RaisePropertyChanged((x) => DBAdminPassword);
                        this.RaisePropertyChanged((x) => DBUserName);
                        this.RaisePropertyChanged((x) => DBUserPassword);
                    }

                    if (validationHandler != null)
                    {
                        result = validationHandler(serverName);
                    }
                }
            }
            else
            {
                if (validationHandler != null)
                {
                    result = validationHandler(serverName);
                }
            }
            // Saving happens only when no check failed, so a failure leaves the model unchanged.
            if(result == false) {
                Save();
            }
            return result;
        }

        /// <summary>
        /// Returns true on the first failure, checking the admin before the user. An existing login
        /// whose connection test fails turns the checkbox on so the fields are shown, and gets the
        /// combined name-and-password error. A new login is checked against the password policy.
        /// For example, an existing admin with a working connection plus a new user with "short"
        /// returns true, with the user policy error set.
        /// </summary>
        public bool ValidateOperation(string serverName)
        {
            bool result = false;

            if (DBAdminOld && DBAdminError(serverName))
            {
                if (!AdmAndUsrChecked)
                {
                    AdmAndUsrChecked = true;
                    this.RaisePropertyChanged(x => AdmAndUsrChecked);
                }
                DBAdminNameError = Properties.Resources.UserNameAndPasswordError;
                this.RaisePropertyChanged((x) => DBAdminName);
                result = true;
            }
            else
            {
                if (!DBAdminOld)
                {
                    result = !ValidatePassword(DBAdminName, DBAdminPassword);
                    DBAdminPasswordError = result ? passwordPolicyError : String.Empty;
                    this.RaisePropertyChanged((x) => DBAdminPassword);
                }
            }
            // Stops on an admin failure, so the user is not tested and the final refresh of all
            // properties is skipped.
            if (result)
            {
                return result;
            }

            if (DBUserOld && DBUserError(serverName))
            {
                if (!AdmAndUsrChecked)
                {
                    AdmAndUsrChecked = true;
                    this.RaisePropertyChanged(x => AdmAndUsrChecked);
                }
                DBUserNameError = Properties.Resources.UserNameAndPasswordError;
                this.RaisePropertyChanged((x) => DBUserName);
                result = true;
            }
            else
            {
                if (!DBUserOld)
                {
                    result = !ValidatePassword(DBUserName, DBUserPassword);
                    DBUserPasswordError = result ? passwordPolicyError : String.Empty;
                    this.RaisePropertyChanged((x) => DBUserPassword);
                }
            }

            // Raises change notification for all properties, so the view re-reads every field and
            // error.
            this.RaisePropertiesChanged();
            return result;
        }

        /// <summary>
        /// Resets both accounts to existing default logins with empty passwords. These assignments
        /// go through the generated setters and their change callbacks, then all errors are
        /// cleared.
        /// </summary>
        public void ClearAdmAndUsrFields()
        {
            DBUserPassword = "";
            DBUserPasswordRepeat = "";
            DBAdminPassword = "";
            DBAdminPasswordRepeat = "";
            DBUserOld = true;
            DBAdminOld = true;
            DBAdminName = "SSDBAdmin";
            DBUserName = "SSDBUser";

            ClearAdmAndUsrErrors();
        }

        /// <summary>
        /// Empties all six error texts and notifies each value property, so bound fields drop their
        /// error state.
        /// </summary>
        public void ClearAdmAndUsrErrors()
        {
            DBUserNameError = String.Empty;
            DBUserPasswordRepeatError = String.Empty;
            DBUserPasswordError = String.Empty;
            DBAdminNameError = String.Empty;
            DBAdminPasswordError = String.Empty;
            DBAdminPasswordRepeatError = String.Empty;

            this.RaisePropertyChanged((x) => DBUserName);
            this.RaisePropertyChanged((x) => DBUserPassword);
            this.RaisePropertyChanged((x) => DBUserPasswordRepeat);
            this.RaisePropertyChanged((x) => DBAdminName);
            this.RaisePropertyChanged((x) => DBAdminPassword);
            this.RaisePropertyChanged((x) => DBAdminPasswordRepeat);
        }

        /// <summary>
        /// Turns the checkbox off when the form still matches the state ClearAdmAndUsrFields leaves
        /// behind, meaning nothing was entered after ticking it.
        /// </summary>
        public void UncheckIfAdmAndUsrNotChanged()
        {
            if (AdmAndUsrChecked &&
                DBUserOld && DBAdminOld &&
                DBUserName == "SSDBUser" &&
                string.IsNullOrEmpty(DBUserPassword) &&
                string.IsNullOrEmpty(DBUserPasswordRepeat) &&
                DBAdminName == "SSDBAdmin" &&
                string.IsNullOrEmpty(DBAdminPassword) &&
                string.IsNullOrEmpty(DBAdminPasswordRepeat)
                )
            {
                AdmAndUsrChecked = false;
            }
        }

        /// <summary>
        /// True when a connection with the admin's name and password fails. DBUserError below does
        /// the same with the user's name and password.
        /// </summary>
        private bool DBAdminError(string serverName)
        {
            return !DBAdministrator.TestConnection(serverName, DBAdminName, DBAdminPassword, false);
        }

        private bool CheckUserConnection(string serverName, string userName, string userPassword)
        {
            return !DBAdministrator.TestConnection(serverName, userName, userPassword, false);
        }
        private bool DBUserError(string serverName)
        {
            return !DBAdministrator.TestConnection(serverName, DBUserName, DBUserPassword, false);
        }
    }
}
