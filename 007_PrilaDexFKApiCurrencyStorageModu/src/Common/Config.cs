/*
 * Holds the module's compile-time constants: a license code and name, Polish label texts for
 * configuration entries, window titles and a warning text, short prefixes for generated full
 * identifiers, and numeric limits such as a SQL command timeout and a default cap on records
 * written.
 */
namespace PrilaDex.FK.Api.CurrencyStorageModule.Common
{
    internal class Config
    {
        #region License

        public const string MODULE_LIC_CODE = "MAG_WAL";
        public const string MODULE_LIC_NAME = "Magazyn walut";

        #endregion

        #region Config Items

        /// <summary>
        /// Shares its text with MODULE_LIC_NAME, so changing one does not change the other.
        /// </summary>
        public const string CONFIG_DICT_SHORTCUT = "Magazyn walut";

        /// <summary>
        /// Each CONFIG_*_PREFIX value is a fixed Polish label, and the code that reads a setting
        /// works with exactly this text.
        /// </summary>
        public const string CONFIG_START_DATE_PREFIX = "Data rozpoczęcia";

        public const string CONFIG_STORAGE_ACCOUNT_PREFIX = "Konto magazynu";

        public const string CONFIG_TRANSFER_OPPOSITE_ACCOUNT_PREFIX = "Konto środków pieniężnych w drodze";

        public const string CONFIG_RATE_DIFFERENCE_DEBIT_ACCOUNT_PREFIX = "Konto różnic kursowych WN";

        public const string CONFIG_RATE_DIFFERENCE_CREDIT_ACCOUNT_PREFIX = "Konto różnic kursowych MA";

        public const string CONFIG_TYPE_CORRECTION_PREFIX = "Typ korekty";

        public const string CONFIG_TYPE_TRANSFER_SETTLEMENT_PREFIX = "Typ rozliczania transferu";

        #endregion

        #region Titles

        public const string CURRENCY_SETTINGS_TITLE = "Magazyn walut - ustawienia";
        public const string CURRENCY_BALANCE_TITLE = "Magazyn walut - stany walut";
        public const string CURRENCY_FLOW_TITLE = "Magazyn walut - historia";
        public const string RATES_CORRECTION_TITLE = "Magazyn walut - korekta różnic kursowych";
        public const string BO_INFO_TITLE = "Magazyn walut - bilans otwarcia";

        public const string WARNING_ACCOUNT_BOTH_LISTS = "Konta występują na obu listach";
        #endregion

        #region ID Prefix

        /// <summary>
        /// Every ID prefix is four characters ending in a double underscore, so a prefixed full
        /// identifier can be told apart by its first four characters.
        /// </summary>
        public const string CORRECTION_FULL_ID_PREFIX = "rc__";
        public const string STORNO_FULL_ID_PREFIX = "st__";
        public const string TRANSFER_FULL_ID_PREFIX = "tr__";
        public const string CREDIT_BATCH_CORRECTION_FULL_ID_PREFIX = "bc__";

        #endregion

        #region Other

        public const int SQL_CMD_TIMEOUT = 120;

        public const int COR_DOCUMENT_MARK = 129;

        /// <summary>
        /// Domyślne ograniczenie maksymalnej ilości rekordów zapisywanych do zapisu
        /// </summary>
        public const int MAX_RECORDS = 6000;

        #endregion
    }
}
