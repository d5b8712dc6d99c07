/*
 * Declares marking the database as in use or not in use, and checking a given database for a lock.
 */
using PrilaDex.Database.Interfaces;

namespace PrilaDex.Handel.Interfaces
{
    public interface IMarkDatabaseInUseRepository
    {
        void MarkDatabaseInUse();
        void MarkDatabaseNotInUse();
        void CheckIsDatabaseLocked(IDatabaseIndicator database);
    }
}
