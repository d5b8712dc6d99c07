namespace Symfonia.MF.Reports.Common
{
    /// <summary>Fixed values of the terminal: the keys (SettingID) of the production settings it reads.</summary>
    public static class Defs
    {
        /// <summary>
        /// Whether a worker may log on when the ERP company does not start (its licence refused). Off: the
        /// log-on keeps the company's licence check.
        /// </summary>
        public const bool LicenseTempFixParam = false;

        // Whether a document is created in the buffer, by kind (the keys the manufacturing program's
        // defaults are stored under).
        public const string SETTINGS_MANUFACTURE_INCOMETOBUFOR = "MANUFACTURE_INCOMETOBUFOR";
        public const string SETTINGS_MANUFACTURE_ISSUETOBUFOR = "MANUFACTURE_ISSUETOBUFOR";
        public const string SETTINGS_MANUFACTURE_ISSUECORRECTIONTOBUFOR = "MANUFACTURE_ISSUECORRECTIONTOBUFOR";
        public const string SETTINGS_MANUFACTURE_TRASHTOBUFOR = "MANUFACTURE_TRASHTOBUFOR";
        public const string SETTINGS_MANUFACTURE_TRASHCORRECTIONTOBUFOR = "MANUFACTURE_TRASHCORRECTIONTOBUFOR";

        // Production parameters.
        public const string ParametersCompareGoodQuantityWithPlannedQuantity = "MANUFACTURE_COMPAREGOODQUANTITYWITHPLANNEDQUANTITY";
        public const string ParametersContinuousNumberingOfDeliveries = "MANUFACTURE_CONTINUOUSNUMBERINGOFDELIVERIES";
        public const string ParametersContinuousNumberingOfDeliveriesIntermediate = "MANUFACTURE_CONTINUOUSNUMBERINGOFDELIVERIESINTERMEDIATE";
        public const string ParametersCountryOfOrigin = "MANUFACTURE_COUNTRYOFORIGIN";
        public const string ParametersDefaultSourceSiteID = "MANUFACTURE_DEFAULTSOURCESITEID";
        public const string ParametersDefaultWorkUoM = "MANUFACTURE_DEFAULTWORKUOM";
    }
}
