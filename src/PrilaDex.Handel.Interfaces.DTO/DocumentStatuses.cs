// Part of the trade contracts (PrilaDex.Handel.Interfaces.DTO) that no part of the first commit holds;
// written from its caller (001 PublishDocDataOperationService compares a document's DocumentStatus with it).
namespace PrilaDex.Handel.Interfaces.DTO
{
    /// <summary>States stored in a document's DocumentStatus that block publishing it.</summary>
    public enum DocumentStatuses : short
    {
        /// <summary>128, as the cancelled state of every document state enum of 018.</summary>
        Canceled = 128,

        /// <summary>The stored number is not shown by the code; 512 chosen, the bit after ImportedFromDepartment (256).</summary>
        InTransitBuffer = 512
    }
}
