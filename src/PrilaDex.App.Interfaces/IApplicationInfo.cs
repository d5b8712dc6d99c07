using System;

namespace PrilaDex.App.Interfaces
{
    /// <summary>
    /// What the running program is: its module code ("ADM", "KIP" ...), product name, version and product line.
    /// </summary>
    public interface IApplicationInfo
    {
        string ModuleCode { get; }

        string ProductName { get; }

        string ProductNameWithLine { get; }

        /// <summary>The product name with its line and the open company, as window titles show it.</summary>
        string ProductNameWithLineAndCompany { get; }

        Version ProductVersion { get; }

        ProductLineType ProductLine { get; }
    }
}
