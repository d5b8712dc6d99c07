/*
 * Creates IMetadataTradeDbContext instances, each IDisposable, for the caller to dispose.
 */
namespace PrilaDex.Handel.Dal.Metadata
{
    public interface IMetadataTradeDbContextFactory
    {
        IMetadataTradeDbContext Create();
    }
}
