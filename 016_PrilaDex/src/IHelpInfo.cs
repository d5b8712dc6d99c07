/*
 * Exposes the help keyword tied to an element.
 */
namespace PrilaDex
{
    public interface IHelpInfo
    {
        string HelpKeyWord { get; }
    }
}
