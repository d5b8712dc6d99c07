/*
 * Integer option flags, each a distinct power of two apart from zero, so several can be combined
 * into one mask with bitwise OR.
 */
namespace PrilaDex.Handel.ApplicationLayer.Documents.Consts
{
    public class BaseDocumentsCommonConsts
    {
        /// <summary>
        /// Zero sets no bit, so OR-ing it with other flags leaves them unchanged: 0 | 8 = 8.
        /// </summary>
        public const int nfoNoOptimization = 0;
        public const int nfoWithOutWarnings = 2;
        public const int nfoWithOutValidation = 4;
        public const int nfoWithOutUpdate = 8;
        public const int nfoWithAmBasicReports = 16;
        //wyswietlenie ostrzeżenia o przypisanych pzycjach na maszynie liczącej
        public const int nfoAskForExistingPn = 32;
        public const int nfoInvoiceFromScheduler = 64;
    }
}
