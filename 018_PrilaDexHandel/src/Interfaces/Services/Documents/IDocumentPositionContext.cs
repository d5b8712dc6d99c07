namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    using System;

    /// <summary>
    /// Adds the position identity to the document context; PositionGuid identifies a position that
    /// is not yet saved.
    /// </summary>
    public interface IDocumentPositionContext : IDocumentContext
    {
        /// <summary>
        ///  Id of position. Could be null if position is transient.
        /// </summary>
        int? PositionId { get; }

        /// <summary>
        /// Unique position guid.
        /// </summary>
        Guid PositionGuid { get; }
    }
}
