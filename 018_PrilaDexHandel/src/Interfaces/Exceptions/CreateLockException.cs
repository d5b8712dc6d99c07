/*
 * Raised when locking a resource fails, with a fixed message. It carries the table, resource id
 * and lock mode so a handler can tell which lock failed.
 */
using System;

namespace PrilaDex.Handel.Interfaces.Exceptions
{
    public class CreateLockException : Exception
    {
        public CreateLockException(Enums.Tables table, int resourceId, Enums.DbLocks.LockModes lockMode) : base("Nieudana próba zablokowania zasobu.")
        {
            this.Table = table;
            this.ResourceId = resourceId;
            this.LockMode = lockMode;
        }

        /// <summary>
        /// Private setters mean these values are set only by the constructor.
        /// </summary>
        public Enums.Tables Table { get; private set; }
        public int ResourceId { get; private set; }
        public Enums.DbLocks.LockModes LockMode { get; private set; }
    }
}
