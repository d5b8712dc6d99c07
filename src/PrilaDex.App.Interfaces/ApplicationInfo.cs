using System;
using System.Configuration;
using PrilaDex.Database.Interfaces;
using Symfonia.Common.Application;

namespace PrilaDex.App.Interfaces
{
    /// <summary>
    /// What the running program is: its main module and version (FApplication.Info), its product
    /// name and line from the program's settings (ProductName, ProductBusinessLine) and the company
    /// that is open. The administration application is the one whose module is "ADM" (as 015's
    /// status strip and 016's licence registration tell it); the shell, whose module is the trade
    /// program's, is not.
    /// </summary>
    public class ApplicationInfo : IApplicationInfo, ILicencesAdminApp, IProductLineInfo
    {
        private readonly IDatabaseManager databaseManager;

        public ApplicationInfo(IDatabaseManager databaseManager)
        {
            this.databaseManager = databaseManager;
        }

        public string ModuleCode => FApplication.Info.MainModuleCode;

        public bool IsAdministrationApp => ModuleCode == "ADM";

        public string ProductName => ConfigurationManager.AppSettings["ProductName"];

        public string ProductNameWithLine => ProductLine == ProductLineType.Unknown ? ProductName : ProductName + " " + ProductLine;

        /// <summary>The open company is the joined company whose database is open.</summary>
        public string ProductNameWithLineAndCompany =>
            databaseManager.CurrentDatabase is JoinedCompanyRecord company ? ProductNameWithLine + " - " + company.CompanyName : ProductNameWithLine;

        public Version ProductVersion => FApplication.Info.ApplicationVersion;

        public ProductLineType ProductLine =>
            Enum.TryParse(FApplication.ProductBusinessLine, true, out ProductLineType line) ? line : ProductLineType.Unknown;
    }
}
