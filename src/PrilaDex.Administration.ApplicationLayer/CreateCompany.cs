using System;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using PrilaDex.Administration.Interfaces;
using PrilaDex.Administration.Interfaces.Models;
using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.Company.Interfaces.Repositories;
using Symfonia.Common.Defs;
using Symfonia.Common.Subjects.Company;
using Symfonia.Common.LibInfrastructure;
using Symfonia.Common.Users;

namespace PrilaDex.Administration.ApplicationLayer
{
    /// <summary>
    /// Creates a new company from the add-company wizard's data: its database on the chosen server (named
    /// as entered, else after the company's short name; one that exists already is refused), joined to the
    /// company list as the server page's log-on; the company's data (name, short name, NIP) as its first period; and its administrator, a
    /// user of the administrators' role with the password given. A demo company (the wizard's demo way, named on its
    /// own page) gets its database alone: that way has no company page. Each step reports its progress
    /// (OperationProgressScope); a failure goes to the summary's log. The tables are made by the core as
    /// they are first used.
    /// </summary>
    public class CreateCompany : ICreateCompany
    {
        private readonly ICompanyDataRepository companyDataRepository;

        public CreateCompany(ICompanyDataRepository companyDataRepository)
        {
            this.companyDataRepository = companyDataRepository;
        }

        public bool CompanyCreate(IAddCompanyData data, bool isDemo)
        {
            var server = data.DServerDataModel;
            var company = data.DCompanyDataModel;
            if (string.IsNullOrEmpty(server.DatabaseName))
            {
                server.DatabaseName = Regex.Replace(company.ShortCompanyName ?? company.CompanyName ?? string.Empty, "[^a-zA-Z0-9_ąćęłńóśźżĄĆĘŁŃÓŚŹŻ]", "_");
            }

            var result = new CResult("Tworzenie firmy");
            using (var progress = new OperationProgressScope(isDemo ? 1 : 3))
            {
                try
                {
                    var parameters = DBAdministrator.SetMSSQLServerDALPluginParameters(server.ServerName, server.DatabaseName, true, server.LoggingChecked, server.UserName, server.UserPassword, server.LoggingChecked, server.UserName, server.UserPassword);
                    var master = new SqlConnectionStringBuilder(parameters.BuildConnectionString(true)) { InitialCatalog = "master" };
                    using (var connection = new SqlConnection(master.ConnectionString))
                    using (var command = new SqlCommand("SELECT DB_ID(@name)", connection))
                    {
                        command.Parameters.AddWithValue("@name", server.DatabaseName);
                        connection.Open();
                        if (!(command.ExecuteScalar() is DBNull))
                        {
                            throw new ObjectValidationException("DatabaseName", Properties.Resources.DatabaseNameExists);
                        }
                    }

                    result.CheckAndVerify(FCompany.JoinCompany(parameters,
                        DBAdministrator.SetMSSQLServerDALPluginParameters(server.ServerName, server.DatabaseName, false, server.LoggingChecked, server.UserName, server.UserPassword, server.LoggingChecked, server.UserName, server.UserPassword),
                        true));
                    progress.Step();
                    if (!isDemo)
                    {
                        companyDataRepository.ModifyCompanyData(new CompanyData { BeginDate = SCTDateTime.MinValue, Name = company.CompanyName, ShortName = company.ShortCompanyName, Nip = company.NIP });
                        progress.Step();
                        FUsers.NewUser(out IUser admin);
                        admin.LoginName = company.AdminName;
                        admin.Password = company.AdminPassword ?? string.Empty;
                        result.CheckAndVerify(FUsers.SaveUser(admin));
                        result.CheckAndVerify(FRoles.AddUserToAdminRole(admin.Id));
                    }
                }
                catch (BadResultException)
                {
                }
                catch (Exception e)
                {
                    result.Add(e);
                }
            }

            if (!result.Success)
            {
                data.DCompanySummaryModel.LogText = DBAdministrator.GetResult(result);
            }

            return result.Success;
        }
    }
}
