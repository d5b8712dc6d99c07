/*
 * Immutable lock record for an order: which order is locked, which user holds the lock and in what
 * mode. It is exposed through IAppLock with a resource type that never varies.
 */
using Newtonsoft.Json;
using PrilaDex.Handel.Interfaces.DTO.DbLocks;
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.Interfaces.Enums.DbLocks;

namespace PrilaDex.Handel.Dal.Entities
{
    public class OrderLock : IAppLock
    {
        public const Tables TypeId = Tables.ZO;

        private int orderId;
        private int userId;
        private LockModes lockMode;

        /// <summary>
        /// Json.NET fills these parameters from JSON keys of the same names, orderId, userId and
        /// lockMode, so renaming a parameter changes which key feeds each field.
        /// </summary>
        [JsonConstructor]
        internal OrderLock(int orderId, int userId, LockModes lockMode)
        {
            this.orderId = orderId;
            this.userId = userId;
            this.lockMode = lockMode;
        }

        public int ResourceId => orderId;

        public int OwnerId => userId;

        public LockModes LockMode => lockMode;

        public Tables ResourceType => TypeId;
    }
}
