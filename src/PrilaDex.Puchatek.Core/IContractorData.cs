namespace PrilaDex.Puchatek.Core
{
    /// <summary>A client of the document exchange portal as it is registered there (the company's data).</summary>
    public interface IContractorData
    {
        /// <summary>The number of the program's licence the client registers with.</summary>
        string SageSerialNumber { get; set; }
    }
}
