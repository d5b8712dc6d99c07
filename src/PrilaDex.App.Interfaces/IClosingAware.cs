/*
 * An interface with no members: implementing it adds none to a type.
 */
namespace PrilaDex.App.Interfaces
{
    public interface IClosingAware
    {
    }
}
