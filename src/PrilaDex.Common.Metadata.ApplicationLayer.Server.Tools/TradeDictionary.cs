namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools
{
    /// <summary>The fields and shortcuts of the trade dictionaries (DataRelation.DataType.TradeDictionary) used in relation filters.</summary>
    public static class TradeDictionary
    {
        /// <summary>The field holding a dictionary's shortcut.</summary>
        public const string Shortcut = "Shortcut";

        /// <summary>The shortcut of the selling price types dictionary.</summary>
        public const string SellingPriceTypes = "SellingPriceTypes";
    }
}
