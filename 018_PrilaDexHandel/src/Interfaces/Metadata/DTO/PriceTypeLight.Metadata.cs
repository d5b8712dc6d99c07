/*
 * Holds the same twelve price-entry values as PriceType as plain settable properties, with the
 * wrapper types removed: Currency becomes a string and CurrencyExchange a double?. A static Props
 * array names every property in declaration order.
 */
using System;
using PrilaDex.Common.Metadata.API;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using System.Linq.Expressions;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class PriceTypeLight : LightDataRow
    {
        #region ProductId property

        /// <summary>
        /// Value-type members such as ProductId, IsActive and Margin default to 0 or false when
        /// unset, while the string members start out null.
        /// </summary>
        public int ProductId { get; set; }
        #endregion

        #region PriceTypeId property

        public int PriceTypeId { get; set; }
        #endregion

        #region Type property

        public string Type { get; set; }
        #endregion

        #region Name property

        public string Name { get; set; }
        #endregion

        #region IsActive property

        public bool IsActive { get; set; }
        #endregion

        #region Margin property

        public double Margin { get; set; }
        #endregion

        #region Overhead property

        public double Overhead { get; set; }
        #endregion

        #region SalePrice property

        public double SalePrice { get; set; }
        #endregion

        #region Currency property

        public string Currency { get; set; }
        #endregion

        #region CurrencyExchange property

        public double? CurrencyExchange { get; set; }
        #endregion

        #region Brutto property

        public string Brutto { get; set; }
        #endregion

        #region OmnibusPrice property

        public decimal? OmnibusPrice { get; set; }
        #endregion

        /// <summary>
        /// Props returns the same LocalProps array instance on every call. Each entry matches a
        /// property name character for character, so renaming or adding a property means editing
        /// this list too.
        /// </summary>
        public static string[] Props => LocalProps;

        protected static readonly string[] LocalProps = new[]
        {
            "ProductId",
            "PriceTypeId",
            "Type",
            "Name",
            "IsActive",
            "Margin",
            "Overhead",
            "SalePrice",
            "Currency",
            "CurrencyExchange",
            "Brutto",
            "OmnibusPrice",
        };
    }
}
