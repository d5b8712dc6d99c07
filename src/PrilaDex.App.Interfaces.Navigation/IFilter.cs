/*
 * A named filter with its query string and a predefined flag.
 */
using PrilaDex.App.Interfaces.Navigation;

namespace PrilaDex.App.Interfaces.Navigation
{
    public interface IFilter
    {
        string Name { get; set; }
        string QueryString { get; set; }
        bool IsPredefined { get; set; }
    }
}
