using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;

namespace PrilaDex.Handel.Interfaces.Extensions
{
    public static class RelatedElementTypeExtensions
    {
        /// <summary>
        /// The SQL table of a related element kind. The kinds carry the numbers of their tables
        /// (SaleDocument 16 is DK, Offer 667 is OF), so the name comes from Tables.
        /// </summary>
        public static string GetSqlTableName(this RelatedElementType relatedElementType)
        {
            return ((Tables)(short)relatedElementType).GetSqlTableName();
        }
    }
}
