/*
 * Same immutable lock shape as OrderLock, but for a product; its internal constructor means only
 * this assembly creates instances.
 */
using PrilaDex.Handel.Interfaces.DTO.DbLocks;
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.Interfaces.Enums.DbLocks;

namespace PrilaDex.Handel.Dal.Entities
{
    public class ProductLock : IAppLock
    {
        /// <summary>
        /// A const is copied into any code that reads it, so changing its value needs those
        /// assemblies rebuilt.
        /// </summary>
        public const Tables TypeId = Tables.TW;

        private int productId;
        private int userId;
        private LockModes lockMode;

        internal ProductLock(int productId, int userId, LockModes lockMode)
        {
            this.productId = productId;
            this.userId = userId;
            this.lockMode = lockMode;
        }

        public int ResourceId => productId;

        public int OwnerId => userId;

        public LockModes LockMode => lockMode;

        public Tables ResourceType => TypeId;
    }
}
