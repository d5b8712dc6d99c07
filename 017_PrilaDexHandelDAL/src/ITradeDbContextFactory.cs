/*
 * Creates ITradeDbContext instances, each IDisposable, leaving the caller with an instance to
 * dispose.
 */
namespace PrilaDex.Handel.Dal
{
    public interface ITradeDbContextFactory
    {
        ITradeDbContext Create();
    }
}
