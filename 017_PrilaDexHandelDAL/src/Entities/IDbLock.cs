/*
 * Defines lock descriptors for offer, purchase, inventory, payment and sale documents, plus two
 * plain data classes. Each lock class keeps a resource id, owner id and lock mode in private
 * fields that only its internal constructor assigns, and exposes them through read-only IAppLock
 * properties, so a lock cannot change after it is built. Each lock also pairs a constant TypeId
 * with a ResourceType getter that returns the same Tables value, so callers can read the kind from
 * the type or from an instance. Only code with access to internal members can construct these
 * locks directly.
 */
using Newtonsoft.Json;
using PrilaDex.Handel.Interfaces.DTO.DbLocks;
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.Interfaces.Enums.DbLocks;
using System.ComponentModel.DataAnnotations;

namespace PrilaDex.Handel.Dal.Entities
{
    public class OfferDocumentLock : IAppLock
    {
        /// <summary>
        /// Assigned once, in the constructor; no member writes these fields afterwards, so the
        /// lock's identity stays fixed.
        /// </summary>
        private int documentId;
        private int userId;
        private LockModes lockMode;

        /// <summary>
        /// Compile-time twin of ResourceType: both give Tables.OF, so changing one means changing
        /// the other.
        /// </summary>
        public const Tables TypeId = Tables.OF;

        /// <summary>
        /// JsonConstructor lets Json.NET rebuild the lock through this non-public constructor,
        /// matching JSON values to the parameters by name; renaming a parameter changes which value
        /// it receives.
        /// </summary>
        [JsonConstructor]
        internal OfferDocumentLock(int documentId, int userId, LockModes lockMode)
        {
            this.documentId = documentId;
            this.userId = userId;
            this.lockMode = lockMode;
        }

        /// <summary>
        /// Exposes the stored document id under the IAppLock name ResourceId.
        /// </summary>
        public int ResourceId { get { return this.documentId; } }

        public int OwnerId { get { return this.userId; } }

        public LockModes LockMode { get { return this.lockMode; } }

        public Tables ResourceType { get { return Tables.OF; } }
    }

    public class PurchaseDocumentLock : IAppLock
    {
        private int documentId;
        private int userId;
        private LockModes lockMode;

        /// <summary>
        /// Kept equal to the Tables.ZK value that ResourceType returns.
        /// </summary>
        public const Tables TypeId = Tables.ZK;

        [JsonConstructor]
        internal PurchaseDocumentLock(int documentId, int userId, LockModes lockMode)
        {
            this.documentId = documentId;
            this.userId = userId;
            this.lockMode = lockMode;
        }

        public int ResourceId { get { return this.documentId; } }

        public int OwnerId { get { return this.userId; } }

        public LockModes LockMode { get { return this.lockMode; } }

        public Tables ResourceType { get { return Tables.ZK; } }
    }

    public class InventoryDocumentLock : IAppLock
    {
        private int documentId;
        private int userId;
        private LockModes lockMode;

        /// <summary>
        /// Kept equal to the Tables.MG value that ResourceType returns.
        /// </summary>
        public const Tables TypeId = Tables.MG;

        [JsonConstructor]
        internal InventoryDocumentLock(int documentId, int userId, LockModes lockMode)
        {
            this.documentId = documentId;
            this.userId = userId;
            this.lockMode = lockMode;
        }

        public int ResourceId { get { return this.documentId; } }

        public int OwnerId { get { return this.userId; } }

        public LockModes LockMode { get { return this.lockMode; } }

        public Tables ResourceType { get { return Tables.MG; } }
    }

    /// <summary>
    /// Same shape as the other locks, but the resource it describes is identified by an order id.
    /// </summary>
    public class PaymentDocumentLock : IAppLock
    {
        private int orderId;
        private int userId;
        private LockModes lockMode;

        public const Tables TypeId = Tables.PN;

        internal PaymentDocumentLock(int orderId, int userId, LockModes lockMode)
        {
            this.orderId = orderId;
            this.userId = userId;
            this.lockMode = lockMode;
        }

        /// <summary>
        /// ResourceId hands back orderId, so for this lock the IAppLock resource id is an order id.
        /// </summary>
        public int ResourceId { get { return this.orderId; } }

        public int OwnerId { get { return this.userId; } }

        public LockModes LockMode { get { return this.lockMode; } }

        public Tables ResourceType { get { return Tables.PN; } }
    }


    /// <summary>
    /// Plain settable data holder with no behavior; unlike the lock classes, any caller can change
    /// its values.
    /// </summary>
    public class PostingParameter
    {
        public int Id { get; set; }
        public short Flag { get; set; }
        public string Shortcut { get; set; }
        public string Name { get; set; }
        public int Super { get; set; }
    }

    public class SaleDocumentLock : IAppLock
    {
        private int documentId;
        private int userId;
        private LockModes lockMode;

        /// <summary>
        /// Kept equal to the Tables.DK value that ResourceType returns.
        /// </summary>
        public const Tables TypeId = Tables.DK;

        [JsonConstructor]
        internal SaleDocumentLock(int documentId, int userId, LockModes lockMode)
        {
            this.documentId = documentId;
            this.userId = userId;
            this.lockMode = lockMode;
        }

        public int ResourceId { get { return this.documentId; } } 

        public int OwnerId { get { return this.userId; } }

        public LockModes LockMode { get { return this.lockMode; } }

        public Tables ResourceType { get { return Tables.DK; } }
    }

   
        /// <summary>
        /// Holds one pair of totals per contractor; the Key attribute marks ContractorId as the
        /// identifying member for frameworks that read DataAnnotations.
        /// </summary>
        public class ContractorLiabilitiesAndReceivables
    {
        [Key]
        public int ContractorId { get; set; }

        /// <summary>
        /// Stored as double, unlike the decimal amounts in the XML entities, so values are binary
        /// floating point.
        /// </summary>
        public double Receivables { get; set; }

        public double Liabilities { get; set; }
    }
}
