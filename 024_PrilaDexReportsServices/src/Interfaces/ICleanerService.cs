/*
 * Declares three clearing operations: selected operation, work card view, and all.
 */
namespace PrilaDex.Reports.Services.Interfaces
{
    public interface ICleanerService
    {
        void CleanSelectedOperation();
        void CleanWorkCardView();
        void CleanAll();
    }
}
