/*
 * Named filter record implementing IFilter: a display name, a query string and a predefined flag.
 */
using PrilaDex.App.Interfaces.Navigation;

namespace PrilaDex.Handel.Core.Interfaces.Plugins.Contractors
{
    public class ContractorsFilter : IFilter
    {
        public string Name { get; set; }

        public string QueryString { get; set; }

        public bool IsPredefined { get; set; }
    }
}
