namespace PrilaDex.Common.Business.Interfaces.Common
{
    using System.Collections.Generic;
    using EventArgs = System.EventArgs;

    /// <summary>
    /// Klasa przechowuje informacje dotyczące zmian danych
    /// </summary>
    public class DataChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Leaves IdsList null; handlers must allow for that when this constructor is used.
        /// </summary>
        public DataChangedEventArgs()
        {
        }

        /// <summary>
        /// The list is stored as passed, not copied, so later changes by the caller show through
        /// this instance; null is kept as is.
        /// </summary>
        public DataChangedEventArgs(IList<Identifier> ids, DataChangeType changeType, bool localChange)
        {
            this.IdsList = ids;
            this.ChangeType = changeType;
            // Lets a handler tell changes made by this instance from ones reported by another
            // instance, for example to skip a reload it already did.
            LocalChange = localChange;
        }

        /// <summary>
        /// Typ zmiany
        /// </summary>
        public DataChangeType ChangeType { get; set; }

        /// <summary>
        /// Lista identyfikatorów rekordów ze zmienionymi danymi
        /// </summary>
        public IList<Identifier> IdsList { get; set; }

        /// <summary>
        /// Flaga informująca czy zmiana danych jest lokalna, czy pochodzi z innej instancji SC
        /// </summary>
        public bool LocalChange { get; set; }
    }

    /// <summary>
    /// Identyfikator encji
    /// </summary>
    public class Identifier
    {
        public Identifier()
        {
            
        }

        /// <summary>
        /// Both the numeric id and the Guid are kept, so a handler can match a record by either
        /// key.
        /// </summary>
        public Identifier(int id, System.Guid guid)
        {
            this.Id = id;
            this.Guid = guid;
        }

        /// <summary>
        /// Identyfikator zmienionej encji
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Guid zmienionej encji
        /// </summary>
        public System.Guid Guid { get; set; }
    }
}
