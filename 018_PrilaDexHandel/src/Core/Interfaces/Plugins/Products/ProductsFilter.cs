/*
 * Same shape as the contractors filter: a name, a query string and a predefined flag.
 */
using PrilaDex.App.Interfaces.Navigation;

namespace PrilaDex.Handel.Core.Interfaces.Plugins.Products
{
    public class ProductsFilter : IFilter
    {
        public string Name { get; set; }

        public string QueryString { get; set; }

        public bool IsPredefined { get; set; }
    }
}
