/*
 * Plain-property form of RelatedProductFilter, whose Props array lists its one property name,
 * ShowAllProducts, spelled as in code.
 */
using PrilaDex.Common.Metadata.API.Services;


namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
public class RelatedProductFilterLight : LightDataRow
    {
        public bool ShowAllProducts { set; get; }

        protected static readonly string[] LocalProps =
        {
            "ShowAllProducts"
        };

        public static string[] Props { get { return LocalProps; } }
    }
}
