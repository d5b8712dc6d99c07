namespace PrilaDex.Common.Metadata.API.Interfaces
{
    /// <summary>How the program runs (provided by the host).</summary>
    public interface IRuntimeContext
    {
        /// <summary>True when the program is driven through OLE automation rather than by a user.</summary>
        bool IsOleAutomationMode { get; }
    }
}
