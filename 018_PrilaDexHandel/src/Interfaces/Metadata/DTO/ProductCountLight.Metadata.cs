/*
 * Carries the same Name, decimal Count and IsSet values as ProductCount as plain settable
 * properties, with a static Props array listing all three names in declaration order.
 */
using PrilaDex.Common.Metadata.API;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using System.Linq.Expressions;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class ProductCountLight : LightDataRow
    {
        #region Name property

        public string Name { get; set; }
        #endregion

        #region Count property

        public decimal Count { get; set; }
        #endregion

        #region IsSet property

        public bool IsSet { get; set; }
        #endregion

        public static string[] Props => LocalProps;

        protected static readonly string[] LocalProps = new[]
        {
            "Name",
            "Count",
            "IsSet",
        };
    }
}
