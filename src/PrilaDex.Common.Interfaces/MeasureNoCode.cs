namespace PrilaDex.Common.Interfaces
{
    /// <summary>Kinds of limited page views (ITelemetryLimitedService.TrackLimitedQuantityPageView).</summary>
    public static class MeasureNoCode
    {
        /// <summary>Saving the main non-tax accounts settings of declarations.</summary>
        public const int NonTaxMainSettingsSaveEvent = 2;
    }
}
