/*
 * Checks whether a foreign order has advance invoices not tied to a version, and creates a new
 * foreign order version, returning an int.
 */
namespace PrilaDex.Handel.Interfaces.Metadata.Repositories
{
    public interface IForeignOrderVersionsRepository
    {
        bool AnyNotRelatedToVersionAdvanceInvoices(int foreignOrderId);
        int CreateForeignOrderVersion(int foreignOrderId);
    }
}
