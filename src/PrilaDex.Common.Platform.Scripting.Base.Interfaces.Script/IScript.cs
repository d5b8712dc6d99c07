/*
 * Declares an empty interface for script types, with no members to implement.
 */
namespace PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script
{
    public interface IScript
    {
    }
}
