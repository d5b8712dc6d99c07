using System.Collections.Generic;

namespace PrilaDex.Administration.Interfaces
{
    /// <summary>A company of the list that is shown only in some modules (by module code; none: in all).</summary>
    public interface ICompanyInfoVisibleModulesExt : ICompanyInfo
    {
        IEnumerable<string> VisibleModules { get; }
    }
}
