/*
 * Deletes waybills, checks whether one can be deleted, and reloads them. ReloadWaybills takes a
 * nullable id.
 */
namespace PrilaDex.Handel.Interfaces.Repositories
{
    public interface IWaybillsRepository
    {
        void DeleteWaybill(int waybillId);
        bool CanDelete(int waybillId);
        void ReloadWaybills(int? waybillId);
    }
}
