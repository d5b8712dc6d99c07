/*
 * Declares an empty marker interface; implementing it adds no members.
 */
namespace PrilaDex.Database.Interfaces
{
    public interface IDatabaseIndicator
    {
    }
}
