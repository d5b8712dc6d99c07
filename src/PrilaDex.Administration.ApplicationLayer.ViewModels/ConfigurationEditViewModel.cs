/*
 * Lets the user change how a listed company connects to SQL Server. The constructor copies the
 * company's fields into editable strings and turns the secure passwords into plain text. Test
 * checks the user login against the database and reports the outcome in Message. Save joins the
 * company again through DBAdministrator. Only if that succeeds does it write the edited values
 * back to the company object, turning the passwords into secure strings again, and set
 * DialogResult to true. Until then the company object is left as it was. As a DevExpress POCO view
 * model, the generated subclass raises change notifications for the virtual properties and exposes
 * Test, Save and Cancel as commands guarded by CanTest and CanSave.
 */
using DevExpress.Mvvm.DataAnnotations;
using PrilaDex.Administration.Interfaces;
using PrilaDex.Common.Tools;
using Unity;

namespace PrilaDex.Administration.ApplicationLayer.ViewModels
{
    /// <summary>
    /// Edits the connection of a company of the list: its server, database and the database
    /// administrator's and user's SQL logins. Test tries the user's login on the database; Save
    /// joins the company again with the new data (which keeps them for later joins).
    /// </summary>
    [POCOViewModel]
    public class ConfigurationEditViewModel
    {
        private readonly IUnityContainer container;
        private readonly ICompanyInfo company;

        public ConfigurationEditViewModel(IUnityContainer container, ICompanyInfo company)
        {
            this.container = container;
            this.company = company;
            // The company may be null. The null-conditional reads then leave every field null, and
            // Save skips the write-back.
            CompanyName = company?.CompanyName;
            ServerName = company?.ServerName;
            DatabaseName = company?.DatabaseName;
            DbAdminName = company?.DbAdminName;
            DbAdminPassword = company?.DbAdminPassword?.ConvertToUnsecureString();
            DbUserName = company?.DbUserName;
            DbUserPassword = company?.DbUserPassword?.ConvertToUnsecureString();
        }

        public virtual string CompanyName { get; set; }

        public virtual string ServerName { get; set; }

        public virtual string DatabaseName { get; set; }

        public virtual string DbAdminName { get; set; }

        public virtual string DbAdminPassword { get; set; }

        public virtual string DbUserName { get; set; }

        public virtual string DbUserPassword { get; set; }

        /// <summary>The outcome of the last test or save.</summary>
        public virtual string Message { get; set; }

        /// <summary>
        /// A successful Save sets this to true and Cancel sets it to false; it stays null until one
        /// of them runs.
        /// </summary>
        public virtual bool? DialogResult { get; set; }

        /// <summary>
        /// The user password may be empty, but the server, database and user login may not. CanSave
        /// also requires the administrator login, because Save passes it to JoinCompany.
        /// </summary>
        public bool CanTest() => !string.IsNullOrWhiteSpace(ServerName) && !string.IsNullOrWhiteSpace(DatabaseName) && !string.IsNullOrWhiteSpace(DbUserName);

        public void Test()
        {
            Message = DBAdministrator.TestConnection(ServerName, DatabaseName, DbUserName, DbUserPassword)
                ? "Połączenie z bazą danych działa."
                : "Nie udało się połączyć z bazą danych.";
        }

        public bool CanSave() => CanTest() && !string.IsNullOrWhiteSpace(DbAdminName);

        public void Save()
        {
            var result = DBAdministrator.JoinCompany(ServerName, DatabaseName, DbAdminName, DbAdminPassword, false,
                DbAdminName, DbAdminPassword, DbUserName, DbUserPassword);
            // On failure only Message changes: DialogResult stays unset and the company keeps its
            // old values.
            if (!result.Success)
            {
                Message = DBAdministrator.GetResult(result);
                return;
            }

            if (company != null)
            {
                company.ServerName = ServerName;
                company.DatabaseName = DatabaseName;
                company.DbAdminName = DbAdminName;
                company.DbAdminPassword = DbAdminPassword.ConvertToSecureString();
                company.DbUserName = DbUserName;
                company.DbUserPassword = DbUserPassword.ConvertToSecureString();
            }

            DialogResult = true;
        }

        public void Cancel()
        {
            DialogResult = false;
        }
    }
}
