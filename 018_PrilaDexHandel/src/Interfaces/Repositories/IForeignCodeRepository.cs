/*
 * Maps products to foreign codes for each contractor, in both directions.
 */
namespace PrilaDex.Handel.Interfaces.Repositories
{
    public interface IForeignCodeRepository
    {
        int? FindForeignCodeId(int productId, int contractorId);
        string FindForeignCode(int productId, int contractorId);
        /// <summary>
        /// A product can be found from a code id alone, or from the code text together with a
        /// contractor id.
        /// </summary>
        int? FindProductId(int foreinCodeId);
        int? FindProductId(string foreinCode, int contractorId);
        bool InsertForeignCode(string foreignCode, int productId, int contractorId);
    }
}
