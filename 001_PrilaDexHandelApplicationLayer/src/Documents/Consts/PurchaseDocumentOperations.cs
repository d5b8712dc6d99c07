/*
 * Operation keys for purchase documents, each a string equal to its constant's name. They cover
 * bank account checks, payment views, cost and VAT recalculation, price calculation, foreign codes
 * and document previews.
 */
namespace PrilaDex.Handel.ApplicationLayer.Documents.Consts
{
    public class PurchaseDocumentOperations
    {
        #region Const

        /// <summary>
        /// Pokazuje rachunki bankowe
        /// </summary>
        public const string ShowContractorBankAccountsDetails = "ShowContractorBankAccountsDetails";
 
        /// <summary>
        /// Sprawdza rachunek bankowy kontrahenta na bialej liscie
        /// </summary>
        public const string CheckBankAccountWithWhiteList = "CheckBankAccountWithWhiteList";
        /// <summary>
        /// These values are plain strings with no grouping. A change here must be matched wherever
        /// the same string is compared.
        /// </summary>
        public const string ShowFPRPayments = "ShowFPRPayments";
        public const string RecalculateCost = "RecalculateCost";
        public const string ModifyVAT = "ModifyVAT";
        public const string PricesCalculation = "PricesCalculation";
        /// <summary>
        /// Has its own key, separate from RecalculateCost, so the two operations stay
        /// distinguishable.
        /// </summary>
        public const string RecalculateCostAutomatically = "RecalculateCostAutomatically";
        public const string ViewDocumentInEDokumenty = "ViewDocumentInEDokumenty";
        public const string AddNewForeignCode = "AddNewForeignCode";

        public const string ShowKsefPreview = "ShowKsefPreview";

        #endregion
    }
}
