using System.Configuration;
using System.Drawing;
using Symfonia.Common.Subjects.Company;

namespace Symfonia.Common.Resources
{
    /// <summary>The product lines the modules belong to.</summary>
    public enum SageProductLine
    {
        None,
        ProductionManagement
    }

    /// <summary>Names, texts and pictures of the running module, for windows and dialogs.</summary>
    public static class FResources
    {
        public static SageProductLine ProductLine { get; set; }

        /// <summary>The name of the product line ("ProductLineName" setting, else the line's name).</summary>
        public static string ProductLineName => ConfigurationManager.AppSettings["ProductLineName"] ?? (ProductLine == SageProductLine.None ? string.Empty : ProductLine.ToString());

        /// <summary>The module's name ("ModuleName" setting).</summary>
        public static string ModuleName => ConfigurationManager.AppSettings["ModuleName"] ?? string.Empty;

        public static string ModuleVersion => Application.FApplication.Info.ApplicationVersion?.ToString() ?? string.Empty;

        public static string ModuleNameWithProductLine => string.Join(" ", ProductLineName, ModuleName).Trim();

        public static string ApplicationWindowHeaderText => ModuleNameWithProductLine;

        public static string WindowHeaderText => GetModuleNameWithCompanyName(ModuleNameWithProductLine);

        public static string DialogWindowHeaderText => ModuleName;

        /// <summary>The picture of the about window ("AboutBitmap" setting: a file path); null without one.</summary>
        public static Bitmap AboutBitmap => Load("AboutBitmap");

        public static Bitmap DesktopLUBitmap => Load("DesktopLUBitmap");

        private static Bitmap Load(string setting)
        {
            string path = ConfigurationManager.AppSettings[setting];
            return string.IsNullOrEmpty(path) || !System.IO.File.Exists(path) ? null : new Bitmap(path);
        }

        /// <summary>"name - company": the name with the short name of the company worked in, when one is open.</summary>
        public static string GetModuleNameWithCompanyName(string name)
        {
            if (Application.FApplication.State != Application.ApplicationState.FirmLoggedIn) return name;
            if (FCompany.GetCompany(out ICompany company).Error || company == null) return name;
            string companyName = string.IsNullOrEmpty(company.ShortName) ? company.Name : company.ShortName;
            return string.IsNullOrEmpty(companyName) ? name : name + " - " + companyName;
        }
    }
}
