/*
 * String keys naming operations on foreign order documents: creating advance invoices or sale
 * documents, showing release state and versions, and dividing positions. Each value equals its
 * constant's name.
 */
namespace PrilaDex.Handel.ApplicationLayer.Documents.Consts
{
    public class ForeignOrderDocumentOperations
    {
        public const string CreateAdvanceInvoice = "CreateAdvanceInvoice";

        public const string CreateSaleDocument = "CreateSaleDocument";
        
        public const string ShowForeignOrderReleaseState = "ShowForeignOrderReleaseState";

        public const string ShowForeignOrderVersions = "ShowForeignOrderVersions";

        public const string ShowForeignOrderVersion = "ShowForeignOrderVersion";

        public const string ShowForeignOrderPositionDivision = "ShowForeignOrderPositionDivision";

        /// <summary>
        /// The three division keys share one prefix. Changing any value breaks code that compares
        /// against the old string.
        /// </summary>
        public const string ForeignOrderPositionDivide = "ForeignOrderPositionDivide";

        public const string ForeignOrderPositionDivisionAddPosition = "ForeignOrderPositionDivisionAddPosition";

        public const string ForeignOrderPositionDivisionDeletePosition = "ForeignOrderPositionDivisionDeletePosition";
    }
}
