/*
 * Plain-property form of RelationZp, where Props returns the single name "ZpId", matching its one
 * property.
 */
using PrilaDex.Common.Metadata.API.Services;


namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
public class RelationZpLight : LightDataRow
    {
        public int ZpId { set; get; }

        protected static readonly string[] LocalProps =
        {
            "ZpId"
        };

        public static string[] Props { get { return LocalProps; } }
    }
}
