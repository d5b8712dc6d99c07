using System.Data.Common;

namespace PrilaDex.Handel.Dal
{
    /// <summary>
    /// Fabryka dla context'u danych handlowych.
    /// </summary>
    public class TradeDbContextFactory : ITradeDbContextFactory
    {
        /// <summary>
        /// Tworzy nowy DbContext.
        /// </summary>
        /// <returns>Nowy context danych.</returns>
        public ITradeDbContext Create()
        {
            // Each call returns a fresh context that the caller owns and must dispose; no instance
            // is shared between calls.
            return new TradeDbContext();
        }
    }
}
