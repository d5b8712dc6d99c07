/*
 * Database lock modes stored as short: 1 shared, 2 exclusive.
 */
namespace PrilaDex.Handel.Interfaces.Enums.DbLocks
{
    public enum LockModes : short
    {
        Shared = 1,
        Exclusive = 2
    }
}
