using System.Collections.Generic;

namespace PrilaDex.App.Interfaces.BasUpdate
{
    /// <summary>
    /// A data change notification: the table ("DK", "KH" ...), the record or records and what
    /// happened to them.
    /// </summary>
    public class BasUpdateInfo
    {
        public int Id { get; set; }

        public string TableName { get; set; }

        public int RecordId { get; set; }

        /// <summary>The records of a change of several records.</summary>
        public List<Symfonia.Common.Defs.IIdentifier> ListID { get; set; }

        public int YearId { get; set; }

        public OperationType Operation { get; set; }

        public int TerminalId { get; set; }

        /// <summary>True when the change was made by this program (not received from another one).</summary>
        public bool isLocalChange { get; set; }
    }
}
