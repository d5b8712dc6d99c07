/*
 * An interface for an operation status aggregate; it declares no members.
 */
namespace PrilaDex.App.Interfaces.Operations
{
    public interface IOperationStatusAggregate
    {
    }
}
