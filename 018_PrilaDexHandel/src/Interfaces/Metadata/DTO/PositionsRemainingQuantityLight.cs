/*
 * Plain-value counterpart of PositionsRemainingQuantity, holding the flag and a list of light
 * position rows.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Tools;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class PositionsRemainingQuantityLight : LightDataRow
    {
        /// <summary>
        /// Only IsRelease is listed, and the Positions list is not named here.
        /// </summary>
        protected static readonly string[] LocalProps = new[] { "IsRelease" };
        public static string[] Props { get { return LocalProps; } }
        public bool IsRelease { get; set; }
        public List<PositionRemainingQuantityLight> Positions { get; set; }
    }
}
