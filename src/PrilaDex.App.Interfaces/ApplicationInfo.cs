using System;
using System.Configuration;
using PrilaDex.Database.Interfaces;
using Symfonia.Common.Application;

namespace PrilaDex.App.Interfaces
{
    /// <summary>
    /// What the running program is: its main module and version (FApplication.Info), its product
    /// name and line from the program's settings (ProductName, ProductBusinessLine) and the company
    /// that is open.
    /// </summary>
    public class ApplicationInfo : IApplicationInfo
    {
        private readonly IJoinedCompaniesManager joinedCompanies;

        public ApplicationInfo(IJoinedCompaniesManager joinedCompanies)
        {
            this.joinedCompanies = joinedCompanies;
        }

        public string ModuleCode => FApplication.Info.MainModuleCode;

        public string ProductName => ConfigurationManager.AppSettings["ProductName"];

        public string ProductNameWithLine => ProductLine == ProductLineType.Unknown ? ProductName : ProductName + " " + ProductLine;

        public string ProductNameWithLineAndCompany =>
            joinedCompanies.CurrentCompany == null ? ProductNameWithLine : ProductNameWithLine + " - " + joinedCompanies.CurrentCompany.CompanyName;

        public Version ProductVersion => FApplication.Info.ApplicationVersion;

        public ProductLineType ProductLine =>
            Enum.TryParse(FApplication.ProductBusinessLine, true, out ProductLineType line) ? line : ProductLineType.Unknown;
    }
}
