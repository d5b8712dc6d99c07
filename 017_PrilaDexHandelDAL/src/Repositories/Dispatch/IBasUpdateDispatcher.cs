/*
 * Single-method contract that takes a table name to dispatch for.
 */
namespace PrilaDex.Handel.Dal.Repositories.Dispatch
{
    public interface IBasUpdateDispatcher
    {
        void Dispatch(string tableName);
    }
}
