namespace PrilaDex.Handel.Dal.Metadata
{
    /// <summary>
    /// MetadataTradeDbContextFactory
    /// </summary>
    public class MetadataTradeDbContextFactory : IMetadataTradeDbContextFactory
    {
        /// <summary>
        /// Create
        /// </summary>
        /// <returns></returns>
        public IMetadataTradeDbContext Create() => new MetadataTradeDbContext();
    }
}
