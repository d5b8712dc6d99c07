/*
 * Plain-property counterpart of Profitability, holding its positions as lists of
 * ProfitabilityPositionLight.
 */
using PrilaDex.Common.Metadata.API.Services;
using System.Collections.Generic;


namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
public class ProfitabilityLight : LightDataRow
    {
        public string DocumentCode { set; get; }
        public List<ProfitabilityPositionLight> CostProfitabilityPositions { set; get; }
        public List<ProfitabilityPositionLight> BasePriceProfitabilityPositions { set; get; }

        /// <summary>
        /// Props returns this array, which names only DocumentCode, so the two position lists are
        /// not among the listed names.
        /// </summary>
        protected static readonly string[] LocalProps =
        {
            "DocumentCode"
        };

        public static string[] Props { get { return LocalProps; } }
    }
}
